// Stand-in for the Live2D Cubism 2 sample framework (namespace live2d.framework): the platform hooks that
// Live2DFramework (src/live2d/framework/Live2DFramework.cs) holds; src calls none of its members.
namespace live2d.framework
{
	public interface IPlatformManager
	{
	}
}

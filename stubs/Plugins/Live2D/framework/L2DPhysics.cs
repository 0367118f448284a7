// Stand-in for the Live2D Cubism 2 sample framework (namespace live2d.framework): L2DPhysics, the hair/body sway
// read from a physics .json file. A plain stand-in: the sway is not simulated, the model's parameters are left as
// the motion set them.
namespace live2d.framework
{
	public class L2DPhysics
	{
		public static L2DPhysics load(byte[] buf)
		{
			return new L2DPhysics();
		}

		public void updateParam(live2d.Live2DModelUnity model)
		{
		}
	}
}

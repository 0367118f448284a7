// Stand-in for the Live2D Cubism 2 SDK for Unity (namespace live2d): the library's entry (init, render modes).
namespace live2d
{
	public class Live2D
	{
		public const int L2D_RENDER_DRAW_MESH_NOW = 0;

		private static bool initialized;

		public static void init()
		{
			initialized = true;
		}
	}
}

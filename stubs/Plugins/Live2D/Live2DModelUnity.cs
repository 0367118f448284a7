// Stand-in for the Live2D Cubism 2 SDK for Unity (namespace live2d): a loaded model. A plain stand-in: it keeps
// the textures, colours, matrix and parameter values that the game sets, and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
	public class Live2DModelUnity
	{
		private const float DEFAULT_CANVAS_WIDTH = 1024f;

		private readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
		private readonly Dictionary<int, Color> textureColors = new Dictionary<int, Color>();
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		private int renderMode;
		private Matrix4x4 matrix = Matrix4x4.identity;

		public static Live2DModelUnity loadModel(byte[] bytes)
		{
			return new Live2DModelUnity();
		}

		public void setRenderMode(int mode)
		{
			renderMode = mode;
		}

		public void setTexture(int no, Texture2D texture)
		{
			textures[no] = texture;
		}

		public void setTextureColor(int no, float r, float g, float b)
		{
			textureColors[no] = new Color(r, g, b, 1f);
		}

		/// <summary>The model's canvas width; the model file's geometry is not read here, so a common canvas size.</summary>
		public float getCanvasWidth()
		{
			return DEFAULT_CANVAS_WIDTH;
		}

		public void setMatrix(Matrix4x4 m)
		{
			matrix = m;
		}

		public void setParamFloat(string paramId, float value)
		{
			parameters[paramId] = value;
		}

		public float getParamFloat(string paramId)
		{
			float value;
			return parameters.TryGetValue(paramId, out value) ? value : 0f;
		}

		public void update()
		{
		}

		public void draw()
		{
		}
	}
}

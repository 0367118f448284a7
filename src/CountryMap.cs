/*
 * Scales a quad to the pixel size of the country map texture, so a 2048×1024 texture gives the
 * scale (2048, 1024, 1). The scale is set once on Awake in play mode, and through
 * ExecuteInEditMode it is also set on every editor update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CountryMap : MonoBehaviour
{
	[SerializeField]
	private Texture2D countryMapTex;

	[SerializeField]
	private Transform countryMapQuad;

	public Color CameraColor;

	private void Awake()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		this.countryMapQuad.localScale = new Vector3(countryMapTex.width, countryMapTex.height, 1f);
	}

	private void Update()
	{
		if (Application.isPlaying)
		{
			return;
		}
		if (this.countryMapTex == null || this.countryMapQuad == null)
		{
			return;
		}
		this.countryMapQuad.localScale = new Vector3(countryMapTex.width, countryMapTex.height, 1f);
	}

	public Texture2D GetCountryMapTexture()
	{
		return this.countryMapTex;
	}
}

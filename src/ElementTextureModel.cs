/*
 * Pairs a normal texture and a grey texture for one element. Both are public fields, and the
 * getters return them unchanged, null included.
 */
using UnityEngine;

[System.Serializable]
public class ElementTextureModel
{
	public Texture2D normalElementTexture;

	public Texture2D greyElementTexture;

	#region GetterAndSetter	

	public virtual Texture2D GetNormalElementTexture() => normalElementTexture;

	public virtual Texture2D GetGreyElementTexture() => greyElementTexture;
	#endregion	
	public new virtual void Main()
	{
	}
}

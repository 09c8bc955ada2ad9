/*
 * Fills one game entry's text meshes and, for online entries, downloads its banner into
 * GameImage's material. LoadGameImage sets the texts and starts _loadBanner while no banner is
 * cached. The coroutine waits for the WWW request and then shows the whole texture; on error it
 * puts the loading atlas back through ResetGameImage.
 */
using System.Collections;
using UnityEngine;

public class OnlineGamePrefab : MonoBehaviour
{
	public string Name, Description;
	public bool isAvailable, isOffline;
	
	public string AppStoreID;
	public string GalvelioBlogURL;
	public string GameImageURL;

	public TextMesh txtName, txtNameShadow, txtDesc;
	
	public NSprite GameImage;
	
	public Texture2D LoadingImageAtlas;
	
	Texture2D _banner;
	
	void Start()
	{
		// Offline entries get their text here, and online ones only when LoadGameImage runs.
		if(this.isOffline)
		{
			this.txtName.text = this.Name;
			this.txtNameShadow.text = this.Name;
			this.txtDesc.text = this.Description;
		}
	}
	
	IEnumerator _loadBanner()
	{
		WWW bnr = new WWW(this.GameImageURL);
		// Wait until the download is done
		yield return bnr;
		
		// A failed download keeps the loading image and caches nothing, so a later call tries again.
		if(bnr.error != null)
		{
			Debug.Log(bnr.error);
			ResetGameImage();
			yield break;
		}
		
		try
		{
			this._banner = bnr.texture;
			
			this.GameImage.ManualCoord = new Rect(0,0,1,1);
			this.GameImage.UseManualCoord = true;
			
			this.GameImage.renderer.material.mainTexture = this._banner;
			Debug.Log("Done: "+this.GameImageURL);
		}catch(UnityException e)
		{
			Debug.Log(e.Message);
            ResetGameImage();
		}
	}
    public void ResetGameImage()
    {
        this.GameImage.UseManualCoord = false;
        this.GameImage.renderer.material.mainTexture = this.LoadingImageAtlas;
    }
	public void LoadGameImage()
	{
		if(!this.isOffline)
		{
			// _banner is set only after a successful download, so a call before that, or after a
			// failure, starts a download.
			if(this._banner == null)
			{
				this.StartCoroutine(_loadBanner());
			}
		}
		this.txtName.text = this.Name;
		this.txtNameShadow.text = this.Name;
		this.txtDesc.text = this.Description;
	}
}

using UnityEngine;
using TouchInput;
using Path = System.IO.Path;

public class Comic : MonoBehaviour, IHardwareBackable
{
	const string RESOURCES_PATH = "comic/";
	const string SHOW_COMIC_PREFS = "comicSeen";
	const float TIME_BETWEEN_PAGES = 6f;
	
	static Comic _instance;
	public static Comic instance
	{
		get
		{
			return _instance;
		}
	}
	
	Button skipButton;
	
	public UnityEngine.UI.Image comicStrip;
	public AudioSource[] menuAmbientSources;

	public Sprite[] pageTextures;
	AudioClip[] pageClips;
	int currentPage = 0;
	
	AudioSource source;
	
	static bool _comicSeen;
	public static bool seen
	{
		get
		{
			return _comicSeen;
		}
	}
	
	float nextAllowedTime;
	void Awake()
	{
		_instance = this;
		
		int show = PlayerPrefs.GetInt(SHOW_COMIC_PREFS, 1);
		if(show == 1)
		{
			ShowPage(currentPage);
		}else{
			_comicSeen = true;
			if(AudioControl.instance != null)AudioControl.instance.StartBackground();
			for(int i = 0; i<menuAmbientSources.Length; i++)
			{
				menuAmbientSources[i].Play();
			}
		}
	}
	void OnEnable()
	{
		HardwareBackHandler.Register(this);
	}

	void OnDisable()
	{
		HardwareBackHandler.Deregister(this);
	}
	void ShowPage(int page)
	{
		CancelInvoke("NextPage");
		if(page < pageTextures.Length)
		{
			comicStrip.sprite = pageTextures[page];
			
			nextAllowedTime = Time.time + TIME_BETWEEN_PAGES;
			
			Invoke("NextPage", TIME_BETWEEN_PAGES);
		}else{
			PlayerPrefs.SetInt(SHOW_COMIC_PREFS, 0);
			PlayerPrefs.Save();
			
			_comicSeen = true;
			if(AudioControl.instance != null)AudioControl.instance.StartBackground();
			for(int i = 0; i<menuAmbientSources.Length; i++)
			{
				menuAmbientSources[i].Play();
			}

			Hide ();
			GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Main);
		}
	}
	
	public void Skip()
	{
		PlayerPrefs.SetInt(SHOW_COMIC_PREFS, 0);
		PlayerPrefs.Save();
		
		_comicSeen = true;

		if(AudioControl.instance != null)AudioControl.instance.StartBackground();
		for(int i = 0; i<menuAmbientSources.Length; i++)
		{
			menuAmbientSources[i].Play();
		}
		
		Hide();
		GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Main);
	}
	
	public void NextPage()
	{
		ShowPage(currentPage += 1);
	}
	
	public void PrevPage()
	{
		if(currentPage > 0)
		{
			ShowPage(currentPage -= 1);
		}
	}

	public void HardwareBackAction()
	{
		Skip();
	}

	public void Hide()
	{
		CancelInvoke("NextPage");
		gameObject.SetActive(false);

		if(pageTextures != null)
		{
			for(int i = 0; i < pageTextures.Length; i++)
			{
				Resources.UnloadAsset(pageTextures[i]);
			}
		}

	}

}

/*
 * Keeps one persistent UIController that finds every child canvas by GameObject name and shows or
 * hides it, using Intro and Outro animator triggers when the canvas has an Animator. An animated
 * hide turns the canvas off only after the outro has had time to play. These delayed hides are
 * tracked per name so that a ShowCanvas arriving first can cancel one. It also routes the Android
 * back key to the topmost open screen, and other scripts reach it through the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIController : MonoBehaviour
{

	#region Private Fields
	/// <summary>
	/// Keyed by child GameObject name and built once in Awake; every name passed to the public
	/// methods must match a child exactly.
	/// </summary>
	Dictionary<string , GameObject> uiCanvases;
	/// <summary>
	/// Running delayed-hide coroutines by canvas name; an entry exists only from HideCanvas until
	/// its delay ends or ShowCanvas cancels it.
	/// </summary>
	Dictionary<string , Coroutine> pendingHides = new Dictionary<string, Coroutine>();
	public static UIController instance;

	#endregion

	#region Public Methods

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		else
		{
			// A later copy destroys itself, so the first instance stays the only one.
			Destroy(gameObject);
		}

		CreateCanvasDictionary();

	}

	void CreateCanvasDictionary()
	{

		uiCanvases = new Dictionary<string, GameObject>();

		for(int i = 0; i < transform.childCount; i++)
		{
			// Two children with the same name make Add throw, so each canvas needs a unique name.
			uiCanvases.Add(transform.GetChild(i).name , transform.GetChild(i).gameObject);
		}
	}

	public void ShowCanvas(string name)
	{
		if(!uiCanvases.ContainsKey(name))
		{
			Debug.Log("THE KEY: " + name + " DOES NOT EXIST! CORRECT THE NAME OF THE CANVAS");
			return;
		}

		if(uiCanvases[name].activeSelf)
		{
			Debug.Log("CANVAS ALREADY ACTIVE! name: " + name);
			// A pending hide is stopped and the intro plays again; otherwise nothing changes.
			if(!pendingHides.ContainsKey(name))
				return;
			StopCoroutine(pendingHides[name]);
			pendingHides.Remove(name);
		}

		uiCanvases[name].SetActive(true);

		// Canvases without an Animator are only activated. Animated ones also need a CanvasGroup
		// for CanvasAlpha, and resetting Outro keeps a queued outro from firing after the intro.
		if(uiCanvases[name].GetComponent<Animator>())
		{
			StartCoroutine(CanvasAlpha(name));
			Animator anim = uiCanvases[name].GetComponent<Animator>();
			anim.ResetTrigger("Outro");
			anim.SetTrigger("Intro");

		}



	}

	/// <summary>
	/// Keeps the canvas invisible until the end of the frame it is shown in, then makes it fully
	/// visible.
	/// </summary>
	IEnumerator CanvasAlpha(string name)
	{
		uiCanvases[name].GetComponent<CanvasGroup>().alpha = 0;
		yield return new WaitForEndOfFrame();
		uiCanvases[name].GetComponent<CanvasGroup>().alpha = 1;
	}

	/// <summary>
	/// Unlike ShowCanvas, this does not check the name, so an unknown name throws on the dictionary
	/// lookup.
	/// </summary>
	public void HideCanvas(string name)
	{
		if(uiCanvases[name].GetComponent<Animator>())
		{
			Animator anim = uiCanvases[name].GetComponent<Animator>();
			anim.ResetTrigger("Intro");
			anim.SetTrigger("Outro");

			// The canvas stays active while the outro plays; DelayedHideCanvas turns it off
			// afterwards.
			pendingHides[name] = StartCoroutine(DelayedHideCanvas(name));

		}
		else
		{
			uiCanvases[name].SetActive(false);
		}
	}

	IEnumerator DelayedHideCanvas(string name)
	{
		// A coroutine runs up to its first yield inside StartCoroutine, so this reads the layer 0
		// state length at the moment of hiding; a 0.5 s state gives a 0.525 s wait.
		float delay = uiCanvases[name].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 0.025f;

		yield return new WaitForSeconds(delay);

		pendingHides.Remove(name);
		uiCanvases[name].SetActive(false);
	}

	public GameObject GetCanvas(string name)
	{
		return uiCanvases[name];
	}

	#endregion

	#region Unity3D
	void OnApplicationPause(bool isPaused)
	{
	}


	#endregion

	#region Private Methods

	void Update()
	{
		HandleBackButton();
	}

	/// <summary>
	/// The canvases are checked in order, and the first active one handles the key, so overlays
	/// come before the screens beneath them. Gameplay only shows a toast, and the main menu quits
	/// the app. Every name here must exist as a child canvas, or GetCanvas throws.
	/// </summary>
	void HandleBackButton()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) // <- Actually it's the BACK BUTTON
		{
			Debug.Log("Back Button pressed");

			// The click plays on every press, even when none of the listed canvases is active.
			AudioManager.instance.PlayClip("button_click" , 1f , 1f);

			if(GetCanvas("UISocial").activeSelf)
			{
				GetCanvas("UISocial").GetComponent<UISocial>().ButtonClose();
			}

			else if(GetCanvas("UIGetRemoveAds").activeSelf)
			{
				GetCanvas("UIGetRemoveAds").GetComponent<UIGetRemoveAds>().ButtonClose();
			}

			else if(GetCanvas("UIGetUnlockAll").activeSelf)
			{
				GetCanvas("UIGetUnlockAll").GetComponent<UIGetUnlockAll>().ButtonClose();
			}

			else if(GetCanvas("UINoVideo").activeSelf)
			{
				GetCanvas("UINoVideo").GetComponent<UINoVideo>().ButtonOK();
			}

			else if(GetCanvas("UIRate").activeSelf)
			{
				GetCanvas("UIRate").GetComponent<UIRate>().ButtonLater();
			}

			else if(GetCanvas("UIRetry").activeSelf)
			{
				GetCanvas("UIRetry").GetComponent<UIRetry>().ButtonClose();
			}

			else if(GetCanvas("UILoadingIAP").activeSelf)
			{
				GetCanvas("UILoadingIAP").SetActive(false);
			}

			else if(GetCanvas("UISettings").activeSelf)
			{
				GetCanvas("UISettings").GetComponent<UISettings>().ButtonClose();
			}

			else if(GetCanvas("UIShop").activeSelf)
			{
				GetCanvas("UIShop").GetComponent<UIShop>().ButtonClose();
			}

			else if(GetCanvas("UIGameOver").activeSelf)
			{
				GetCanvas("UIGameOver").GetComponent<UIGameOver>().ButtonPlayAgain();

			}

			else if(GetCanvas("UIGameplay").activeSelf)
			{
				BackButtonNotAvailableInfo();

			}


			else if(GetCanvas("UIMainMenu").activeSelf)
			{
				Application.Quit();
			}
		}
	}

	void BackButtonNotAvailableInfo()
	{
		UnityAndroidExtras.instance.makeToast("Back button unavailable on this screen" , 1);
	}

	#endregion



}

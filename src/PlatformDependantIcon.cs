/*
 * Sets the attached Image to the Google sprite on Awake and resizes it to that sprite's native
 * pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PlatformDependantIcon : MonoBehaviour 
{
	Image icon;
	public Sprite iconGoogle;
	public Sprite iconIOS;

	void Awake()
	{
		icon = GetComponent<Image> ();
		icon.sprite = iconGoogle;
		icon.SetNativeSize ();
	}
}

/*
 * Alternates a Button's image and highlighted sprite between an on sprite and an off sprite on a
 * repeating timer while the component is enabled. Other screens start or stop the blink by
 * toggling enabled, and disabling it always leaves the off sprite showing.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class ButtonBlink : MonoBehaviour
{

	#region Private Fields

	public Sprite blinkOnSprite;
	public Sprite blinkOffSprite;

	/// <summary>
	/// Used both as the delay before the first toggle and as the interval between toggles.
	/// </summary>
	public float blinkSpeed = 0.5f;

	UnityEngine.UI.Button btn;
	/// <summary>
	/// Counts toggles across enable cycles and is never reset, so its parity decides which sprite
	/// comes next.
	/// </summary>
	int increment;

	#endregion

	#region Public Methods
	#region Unity3D
	void Awake()
	{
		btn = GetComponent<UnityEngine.UI.Button>();
	}

	void OnEnable()
	{
		// Invoked by method name, so renaming Blink silently stops the blinking.
		InvokeRepeating("Blink" , blinkSpeed , blinkSpeed);
	}

	void OnDisable()
	{
		CancelInvoke("Blink");

		// Only the disabled and pressed sprites are copied over, so the button rests with the off
		// sprite as both its image and its highlight.
		UnityEngine.UI.SpriteState spriteState = new UnityEngine.UI.SpriteState();

		btn.GetComponent<UnityEngine.UI.Image>().sprite = blinkOffSprite;

		spriteState.disabledSprite = btn.spriteState.disabledSprite;
		spriteState.pressedSprite = btn.spriteState.pressedSprite;
		spriteState.highlightedSprite = blinkOffSprite;

		btn.spriteState = spriteState;


	}
	#endregion

	#endregion

	#region Private Methods
	/// <summary>
	/// Odd counts show the off sprite and even counts the on sprite, so after a fresh start the
	/// first call (increment 1) shows the off sprite. Disabled and pressed sprites are carried over
	/// so only the highlighted one changes.
	/// </summary>
	void Blink()
	{
		increment++;

		UnityEngine.UI.SpriteState spriteState = new UnityEngine.UI.SpriteState();

		if(increment % 2 == 0)
		{
			btn.GetComponent<UnityEngine.UI.Image>().sprite = blinkOnSprite;

			spriteState.disabledSprite = btn.spriteState.disabledSprite;
			spriteState.pressedSprite = btn.spriteState.pressedSprite;
			spriteState.highlightedSprite = blinkOnSprite;

			btn.spriteState = spriteState;

		}

		else
		{
			btn.GetComponent<UnityEngine.UI.Image>().sprite = blinkOffSprite;

			spriteState.disabledSprite = btn.spriteState.disabledSprite;
			spriteState.pressedSprite = btn.spriteState.pressedSprite;
			spriteState.highlightedSprite = blinkOffSprite;

			btn.spriteState = spriteState;


		}
	}

	#endregion


}

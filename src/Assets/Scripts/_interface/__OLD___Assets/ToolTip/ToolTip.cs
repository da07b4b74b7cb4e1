/*
 * Animates a UI tooltip: a box grows from a tiny size to its end size, the text fades in, and
 * after a lifespan the whole tooltip fades out and resets itself. StartOpen sets bOpening, and
 * from then on Update drives everything using unscaled time, so the tooltip also animates while
 * the game is paused. The open style decides whether width or height grows first. Once both are
 * open, the text fades in until fLifeTimer passes fLifeSpan, and then FadeToolTipOut runs until
 * the box is nearly transparent. At that point both settings objects are reinitialised and
 * IsFinished reports true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ToolTip : MonoBehaviour
{
	/// <summary>
	/// Holds the open style, the per-axis "open" flags and the smoothing rates, which are
	/// multiplied by unscaledDeltaTime to form each frame's Lerp factor.
	/// </summary>
	[Serializable]
	public class AnimationSettings 
	{		
		public enum OpenStyle { WidthToHeight, HeightToWidth, HeightAndWidth}
		public OpenStyle openStyle;
		[HideInInspector]
		public bool bIsWidthOpen;
		[HideInInspector]
		public bool bIsHeightOpen;

		/// <summary>
		/// At 60 fps, 4.6 gives a Lerp factor of about 0.077 per frame, so each frame closes
		/// roughly 7.7% of the remaining gap to the end size.
		/// </summary>
		public float fWidthSmooth = 4.6f;
		public float fHeightSmooth = 4.6f;
		public float fTextSmooth = 0.1f;

		public void Initialize()
		{
			bIsWidthOpen = false;
			bIsHeightOpen = false;
		}
	}


	/// <summary>
	/// Holds the UI references, their cached colours and RectTransforms, and the sizes being
	/// animated; the hidden fields are working state that the Initialize methods rebuild.
	/// </summary>
	[Serializable] public class UISettings
	{		
		public Image imageTxtBox;
		public Image image;
		public Text txtBox;

		public bool playAtStart;

		[HideInInspector]
		public bool bOpening;
		[HideInInspector]
		public Color txtColor;
		[HideInInspector]
		public Color txtBoxColor;
		[HideInInspector]
		public Color imageColor;
		[HideInInspector]
		public RectTransform txtBoxRect;
		[HideInInspector]
		public RectTransform imageRect;
		[HideInInspector]
		public Vector2 currentSize;
		[HideInInspector]
		public Vector2 currentSizeImage;

		/// <summary>
		/// This is the starting sizeDelta of both the box and the secondary image; the end sizes
		/// are what the Lerp approaches.
		/// </summary>
		public Vector2 initialBoxSize = new Vector2(.25f, .25f); 
		public Vector2 endBoxSize = new Vector2(400f,200f); 
		public Vector2 endImageSize = new Vector2(400f,200f); 

		/// <summary>
		/// Once the box is within this distance of its end size on an axis, that axis snaps to the
		/// end value and counts as open.
		/// </summary>
		public float fSnapToSize = .25f;	
		/// <summary>
		/// Seconds after both axes open before the fade-out starts; exactly 0 disables the
		/// fade-out, so the tooltip stays shown.
		/// </summary>
		public float fLifeSpan = 5f;

		public bool enableSecondaryImage = true;

		/// <summary>
		/// Full reset: sizes go back to initialBoxSize, the text and secondary image become
		/// transparent, the box becomes opaque, and all objects are hidden, so a StartOpen call is
		/// needed to show the tooltip again.
		/// </summary>
		public void Initialize()
		{
			txtBoxRect = imageTxtBox.GetComponent<RectTransform>();
			txtBoxRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
			currentSize = txtBoxRect.sizeDelta;

			if(enableSecondaryImage)
			{
				imageRect = image.GetComponent<RectTransform>();
				imageRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
				currentSizeImage = imageRect.sizeDelta;
			}

			bOpening = false;
			txtColor = txtBox.color;
			txtColor.a = 0; //On met le texte à transparent
			txtBox.color = txtColor; //On redefine la couleur
			txtBoxColor = imageTxtBox.color;
			txtBoxColor.a = 1;
			imageTxtBox.color = txtBoxColor; //On redefine la couleur

			if(enableSecondaryImage)
			{
				imageColor = image.color;
				imageColor.a = 0f;
				image.color = imageColor;
			}

			imageTxtBox.gameObject.SetActive(false);

			if(enableSecondaryImage)
			{
				image.gameObject.SetActive(false);
			}

			txtBox.gameObject.SetActive(false);
		}

		/// <summary>
		/// Unlike the parameterless overload, this leaves bOpening and object activation alone and
		/// makes the secondary image opaque instead of hidden.
		/// </summary>
		public void Initialize(string text)
		{
			txtBoxRect = imageTxtBox.GetComponent<RectTransform>();
			txtBoxRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
			currentSize = txtBoxRect.sizeDelta;
			
			if(enableSecondaryImage)
			{
				imageRect = image.GetComponent<RectTransform>();
				imageRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
				currentSizeImage = imageRect.sizeDelta;
			}

			txtBox.text = text;
			
			txtColor = txtBox.color;
			txtColor.a = 0; //On met le texte à transparent
			txtBox.color = txtColor; //On redefine la couleur
			txtBoxColor = imageTxtBox.color;
			txtBoxColor.a = 1;
			imageTxtBox.color = txtBoxColor; //On redefine la couleur
			
			if(enableSecondaryImage)
			{
				imageColor = image.color;
				imageColor.a = 1;
				image.color = imageColor;
			}
		}
		
		/// <summary>
		/// This overload uses the secondary image whether or not enableSecondaryImage is set, and
		/// copies only the sprite from the passed Image.
		/// </summary>
		public void Initialize(string text, Image _image)
		{
			image.sprite = _image.sprite;
			txtBox.text = text;

			txtBoxRect = imageTxtBox.GetComponent<RectTransform>();
			txtBoxRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
			currentSize = txtBoxRect.sizeDelta;
			
			imageRect = image.GetComponent<RectTransform>();
			imageRect.sizeDelta = initialBoxSize; //On redéfini la taille au départ 
			currentSizeImage = imageRect.sizeDelta;
			
			txtColor = txtBox.color;
			txtColor.a = 0; //On met le texte à transparent
			txtBox.color = txtColor; //On redefine la couleur
			txtBoxColor = imageTxtBox.color;
			txtBoxColor.a = 1;
			imageTxtBox.color = txtBoxColor; //On redefine la couleur

			imageColor = image.color;
			imageColor.a = 1f;
			image.color = imageColor;
		}
	}

	public AnimationSettings animSettings = new AnimationSettings();
	public UISettings uiSettings = new UISettings();

	/// <summary>
	/// fLifeTimer counts only while both axes are open, and it keeps growing during the fade-out
	/// until the reset sets it back to zero.
	/// </summary>
	float fLifeTimer;
	bool isFinished;

	/// <summary>
	/// isFinished starts true, so a tooltip that isn't played at start already reports itself as
	/// finished.
	/// </summary>
	void Start ()
	{
		animSettings.Initialize();
		uiSettings.Initialize();
		isFinished = true;

		if(uiSettings.playAtStart)
		{
			StartOpen();
		}
	}

	public void StartOpen()
	{
		uiSettings.bOpening = true;
		uiSettings.imageTxtBox.gameObject.SetActive(true);
		uiSettings.txtBox.gameObject.SetActive(true);

		if(uiSettings.enableSecondaryImage)
		{
			uiSettings.image.gameObject.SetActive(true);
		}

		isFinished = false;
	}

	/// <summary>
	/// Objects are activated before Initialize(text), which then resets the sizes to
	/// initialBoxSize, so the box grows again from its small size.
	/// </summary>
	public void StartOpen(string text)
	{
		uiSettings.bOpening = true;
		uiSettings.imageTxtBox.gameObject.SetActive(true);
		uiSettings.txtBox.gameObject.SetActive(true);
		if(uiSettings.enableSecondaryImage)
		{
			uiSettings.image.gameObject.SetActive(true);
		}
		uiSettings.Initialize(text);
		isFinished = false;
	}
	
	public void StartOpen(string text, Image image)
	{
		uiSettings.bOpening = true;
		uiSettings.imageTxtBox.gameObject.SetActive(true);
		uiSettings.txtBox.gameObject.SetActive(true);
		uiSettings.image.gameObject.SetActive(true);
		uiSettings.Initialize(text, image);
		isFinished = false;
	}

	/// <summary>
	/// Only swaps the references; the RectTransform and colours are cached again the next time an
	/// Initialize method runs.
	/// </summary>
	public void SetData(Image image, Text text)
	{
		uiSettings.imageTxtBox = image;
		uiSettings.txtBox = text;
	}

	/// <summary>
	/// Sizes animate on every frame while bOpening is set, and text fading only starts once both
	/// axes have snapped open.
	/// </summary>
	void Update ()
	{
		if(uiSettings.bOpening)
		{
			OpenToolType();
			if(animSettings.bIsHeightOpen && animSettings.bIsWidthOpen)
			{
				if(uiSettings.fLifeSpan != 0)
				{
					fLifeTimer += Time.unscaledDeltaTime;	
					if(fLifeTimer > uiSettings.fLifeSpan)
					{
						FadeToolTipOut();
					}
					else
					{
						FadeTextIn();
					}
				}
				else
				{
					FadeTextIn();
				}
			}				
		}
	}

	/// <summary>
	/// The size is written to the RectTransforms on every frame, including frames where neither
	/// axis changes.
	/// </summary>
	void OpenToolType()
	{
		switch (animSettings.openStyle)
		{
			case ToolTip.AnimationSettings.OpenStyle.HeightToWidth:
				OpenHeightToWidth();
				break;
			case ToolTip.AnimationSettings.OpenStyle.WidthToHeight:
				OpenWidthToHeight();
				break;
			case ToolTip.AnimationSettings.OpenStyle.HeightAndWidth:
				OpenHeightAndWidth();		
				break;
			default:
				 Debug.LogError("Pas de style d'ouverture attribué ! ");
				break;
		}

		uiSettings.txtBoxRect.sizeDelta = uiSettings.currentSize;

		if(uiSettings.enableSecondaryImage)
		{
			uiSettings.imageRect.sizeDelta = uiSettings.currentSizeImage;
		}
	}
	
	/// <summary>
	/// Once height is open, OpenWidth is called on every frame, even after width is open; the Lerp
	/// then holds the box at its end width, and the image width keeps approaching its own end.
	/// </summary>
	void OpenHeightToWidth()
	{
		if(!animSettings.bIsHeightOpen)
		{
			OpenHeight();
		}
		else
		{
			OpenWidth();
		}
	}
	
	void OpenWidthToHeight()
	{
		if(!animSettings.bIsWidthOpen)
		{
			OpenWidth();
		}
		else
		{
			OpenHeight();
		}
	}
	
	/// <summary>
	/// Both axes grow on the same frame, and each one stops being updated as soon as it snaps.
	/// </summary>
	void OpenHeightAndWidth()
	{
		if(!animSettings.bIsHeightOpen)
		{
			OpenHeight();
		}
		
		if(!animSettings.bIsWidthOpen)
		{
			OpenWidth();
		}
	}
	
	/// <summary>
	/// Only the box width is tested for snapping, so the image width is left wherever its own Lerp
	/// has reached at that moment. Mathf.Lerp clamps its factor to 1, so a long frame jumps
	/// straight to the end size.
	/// </summary>
	void OpenWidth()
	{
		uiSettings.currentSize.x = Mathf.Lerp(uiSettings.currentSize.x,uiSettings.endBoxSize.x,animSettings.fWidthSmooth* Time.unscaledDeltaTime);
		uiSettings.currentSizeImage.x = Mathf.Lerp(uiSettings.currentSizeImage.x,uiSettings.endImageSize.x,animSettings.fWidthSmooth* Time.unscaledDeltaTime);
		//On test si l'animation est suffisament proche de la taille finale pour la forcer à s'y arréter
		if(Math.Abs((uiSettings.currentSize.x - uiSettings.endBoxSize.x)) < uiSettings.fSnapToSize)
		{
			uiSettings.currentSize.x = uiSettings.endBoxSize.x; //On force la validation de la boucle
			animSettings.bIsWidthOpen = true;
		}
	}
	
	void OpenHeight()
	{
		uiSettings.currentSize.y = Mathf.Lerp(uiSettings.currentSize.y,uiSettings.endBoxSize.y,animSettings.fHeightSmooth* Time.unscaledDeltaTime);
		uiSettings.currentSizeImage.y = Mathf.Lerp(uiSettings.currentSizeImage.y,uiSettings.endImageSize.y,animSettings.fHeightSmooth* Time.unscaledDeltaTime);
		//On test si l'animation est suffisament proche de la taille finale pour la forcer à s'y arréter
		if(Mathf.Abs(uiSettings.currentSize.y - uiSettings.endBoxSize.y) < uiSettings.fSnapToSize)
		{
			uiSettings.currentSize.y = uiSettings.endBoxSize.y; //On force la validation de la boucle
			animSettings.bIsHeightOpen = true;
		}
	}

	/// <summary>
	/// With fTextSmooth 0.1 at 60 fps the factor is about 0.0017, so the text becomes visible only
	/// slowly.
	/// </summary>
	void FadeTextIn()
	{
		uiSettings.txtColor.a = Mathf.Lerp(uiSettings.txtColor.a,1,animSettings.fTextSmooth* Time.unscaledDeltaTime);
		uiSettings.txtBox.color = uiSettings.txtColor;
	}
	/// <summary>
	/// Each alpha shrinks by the factor (1 − fTextSmooth·dt) every frame; from 1 with the default
	/// 0.1 at 60 fps, reaching the 0.01 cut-off takes about 2760 frames, roughly 46 seconds.
	/// </summary>
	void FadeToolTipOut()
	{
		uiSettings.txtColor.a = Mathf.Lerp(uiSettings.txtColor.a,0,animSettings.fTextSmooth* Time.unscaledDeltaTime);
		uiSettings.txtBox.color = uiSettings.txtColor;
		uiSettings.txtBoxColor.a = Mathf.Lerp(uiSettings.txtBoxColor.a,0,animSettings.fTextSmooth* Time.unscaledDeltaTime);
		uiSettings.imageTxtBox.color = uiSettings.txtBoxColor;

		if(uiSettings.enableSecondaryImage)
		{
			uiSettings.imageColor.a = Mathf.Lerp(uiSettings.imageColor.a,0,animSettings.fTextSmooth* Time.unscaledDeltaTime);
			uiSettings.image.color = uiSettings.imageColor;
		}
		
		// Only the box alpha ends the fade. Calling both Initialize methods hides everything and
		// sets the sizes back, so a later StartOpen starts from a clean state.
		if(uiSettings.txtBoxColor.a < 0.01f)
		{
			uiSettings.bOpening = false;
			isFinished = true;
			animSettings.Initialize();
			uiSettings.Initialize();
			fLifeTimer = 0f;
		}
	}

	/// <summary>
	/// Reports true after Start and after a completed fade-out, and false from any StartOpen call
	/// until that fade-out finishes.
	/// </summary>
	public bool IsFinished()
	{
		return isFinished;
	}
}

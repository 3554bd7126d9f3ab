using UnityEngine;

/// <summary>
/// GUITexture is required because every hover, press and layout step reads or writes guiTexture.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class ButtonController : MonoBehaviour {

	
	public enum ButtonActions { OpenURL, LoadScene, PauseGame, ResumeGame, CallFuntion, None };
	public ButtonActions action = ButtonActions.None;
	public float zOrder;
	private Vector3 normalVector;
	private Vector3 hoverVector;
	public Texture normalTexture;
	public Texture hoverTexture;
	
	//for calling a different class's method
	public GameObject ClassReference;
	
	//to save holding scene name or URLs
	public string SceneNameOrURL;
	
	//whether to call additional methods when pausing/resuming w/class reference and method
	public bool doAdditionalWork;
	
	//whether to use a hover image
	public bool UseHoverImage;
	
	//Only used on pause/resume actions to alter timescale
	public bool alterTimeScale = true;
	
	//whether to use a hover scale
	public bool UseHoverScale = true;
	
	//the factor to increae the size of the image by when mouse over
	public float HoverScaleFactor = .1f;
	
	//scaling factor when moving the button around
	public float scaling;
	
	//Design based on:
	public float designWidth = 960f;
	public float designHeight = 640f;
	
	//the X,Y position of the button & width and height of the button
	public Rect scale = new Rect(0, 0, 100, 100);
	
	//allow access to the transform
	public Transform mTransform() {
		return(transform);
	}
	
	//allow access to the Gui texture
	public GUITexture mGUITexture() {
		return(guiTexture);
	}

	//set the Hover Scale variable
	public void SetUseHoverScale(bool v) {
		UseHoverScale = v;
		// Hover scale and hover image are kept exclusive, but passing false leaves the other flag
		// as it was.
		if (UseHoverScale == true) UseHoverImage = false;
	}
		
	//set the Hover Image variable
	public void SetUseHoverImage(bool v) {
		UseHoverImage = v;
		if (UseHoverImage == true) UseHoverScale = false;
	}
	
	//set the Normal/Original Texture
	public void setTexture(Texture texture) {
		guiTexture.texture = texture;
	}
	
	//set the hover scale
	public void SetHoverScaleFactor(float scale) {
		HoverScaleFactor = scale;
		// hoverVector is normalVector widened by 1 + factor on x and y only, and z is kept.
		hoverVector = new Vector3(normalVector.x*(1.0f+HoverScaleFactor), normalVector.y*(1.0f+HoverScaleFactor), normalVector.z);
	}
	
	//what to do when the mouse hovers over the texture
	void OnMouseEnter() 	
	{
		if (UseHoverImage)
			guiTexture.texture = hoverTexture;
		else if (UseHoverScale) {
			transform.localScale = hoverVector;
			scaling = HoverScaleFactor;
		}
	}
	
	//what to do when no longer hovering over the texture
	void OnMouseExit() 	
	{
		if (UseHoverImage)
			guiTexture.texture = normalTexture;
		else if (UseHoverScale) {
			transform.localScale = normalVector;
			scaling = 0f;
		}
	}
	
	//what to do when the button is down
	void OnMouseDown() 	
	{
		if (UseHoverImage)
			guiTexture.texture = 	gameObject.GetComponent<ButtonController>().hoverTexture;
		else if (UseHoverScale) {
			transform.localScale = hoverVector;
			scaling = HoverScaleFactor;
		}
	}
	
	//what to do when the button is released
	void OnMouseUp() 	
	{
		if (UseHoverImage)
			guiTexture.texture = 	gameObject.GetComponent<ButtonController>().normalTexture;
		else if (UseHoverScale) {
			transform.localScale = normalVector;
			scaling = 0;
		}
		
		// Press visuals are reset before the action runs.
		switch (action) {
			
			//if load a scene, load the scene method
			case ButtonActions.LoadScene:
				Application.LoadLevel(SceneNameOrURL);
				break;
				
			//if load a URL, open the URL
			case ButtonActions.OpenURL:
				Application.OpenURL(SceneNameOrURL);
				break;
				
			//if call a function in a different class, call the class's method
			case ButtonActions.CallFuntion:
				// SceneNameOrURL doubles as the method name sent to ClassReference, which must be
				// assigned for this action and whenever doAdditionalWork is set.
				ClassReference.SendMessage(SceneNameOrURL);
				break;
				
			//if pause the game, call additional functions if there is any and set the timescale to zero
			case ButtonActions.PauseGame:
				// The message is sent before the time scale changes.
				if (doAdditionalWork)
					ClassReference.SendMessage(SceneNameOrURL);
				if (alterTimeScale == true)
					Time.timeScale = 0;
				break;
				
			//if resume the game, call additional functions if there is any and set the timescale to 1
			case ButtonActions.ResumeGame:
				if (doAdditionalWork)
					ClassReference.SendMessage(SceneNameOrURL);

				if (alterTimeScale == true)
					Time.timeScale = 1;
				
				break;
		}
	}
	
	//positions the Button to 0,0 with zero scale and sets up its textures and size
	void Start () {
		
		transform.position = new Vector3(0,0,0);
		// Scale stays zero so the drawn size comes only from pixelInset, and hovering enlarges it
		// through scaling in Update.
		transform.localScale = new Vector3(0,0,0);
		normalTexture = guiTexture.texture;
		normalVector = transform.localScale; 
		hoverVector = new Vector3(normalVector.x*(1.0f+HoverScaleFactor), normalVector.y*(1.0f+HoverScaleFactor), normalVector.z);
		guiTexture.pixelInset = new Rect(GetValue(scale.x), GetValue(scale.y), GetValue(scale.width), GetValue(scale.height));
	}
	
	void Update ()
	{
		// Only a time scale of exactly 0 or 1 toggles visibility, and other values leave it
		// unchanged. The pause button shows while running and the resume button shows while
		// paused.
		if (this.action == ButtonActions.PauseGame) {
			//if the game is being paused and the texture is enabled, disable the texture
			if (Time.timeScale == 0 && guiTexture.enabled == true) 
				guiTexture.enabled = false;
			//if the game is NOT being paused and the texture is disabled, enable the texture
			else if (Time.timeScale == 1 && guiTexture.enabled == false)
				guiTexture.enabled = true;
			
		}
		
		else if (this.action == ButtonActions.ResumeGame) {
			//if the game is NOT being resumed and the texture is disabled, enable the texture
			if (Time.timeScale == 0 && guiTexture.enabled == false) 
				guiTexture.enabled = true;
			//if the game is being resumed and the texture is enabled, disable the texture
			else if (Time.timeScale == 1 && guiTexture.enabled == true)
				guiTexture.enabled = false;
		}
		// The inset is centred on the position and grows by scaling. At design height a width of
		// 100 with scaling 0.1 gives x -5 and width 110.
		mGUITexture().pixelInset = new Rect(
			-(GetValue(scale.width) * scaling) / 2,
			-(GetValue(scale.height) * scaling) / 2,
			GetValue(scale.width) + GetValue(scale.width) * scaling,
			GetValue(scale.height) + GetValue(scale.height) *
			scaling);
		// GUITexture positions are fractions of the screen, so pixel values are divided by the
		// screen size.
		mTransform().position = new Vector3(GetX(scale.x)/GetMainGameViewSize().x,
			        GetValue(scale.y)/GetMainGameViewSize().y,
		                            zOrder);
	}
	//scale value from absolute to relative
	private float GetX(float value) {
		float baseWidth = designWidth/designHeight;
		float ratio = GetMainGameViewSize().x/GetMainGameViewSize().y;
		// When the screen is wider than the design aspect, half the extra width is added to centre
		// the layout. A 960x640 design on 1920x1080 gives diffx about 1.185 and an offset of 150,
		// so x 100 maps to 318.75.
		float diffx = ratio/baseWidth;
		
		float diffValue = 0;
		if(diffx > 1)
			diffValue = (diffx - 1)*GetValue(designWidth);
		return value * GetMainGameViewSize().y/designHeight + diffValue/2;
	}
	
	//scale value from absolute to relative
	private float GetY(float value) {
		float baseWidth = designWidth/designHeight;
		float ratio = GetMainGameViewSize().x/GetMainGameViewSize().y;
		float diffx = ratio/baseWidth;
		Debug.Log("diffy: " + diffx);
		return value * GetMainGameViewSize().y/designHeight;
	}
	
	//scale value from absolute to relative
	private float GetValue(float value) {
		// Values follow screen height only, so 100 on a 1280-pixel-high screen becomes 200.
		return value * GetMainGameViewSize().y/designHeight;
	}
		
	//contains the width/height of the current window size
	public static Vector2 GetMainGameViewSize() {
        return new Vector2(Screen.width, Screen.height);
	}
	
}

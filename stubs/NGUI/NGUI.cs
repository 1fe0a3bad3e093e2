// Stand-in for NGUI: widgets that hold what the screen shows (drawing is not simulated).
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UISprite : UIWidget {
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget {
	public string text;
}

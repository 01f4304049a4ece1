using UnityEngine;

public class FPSDisplay : MonoBehaviour {
    [Header("Configuration")]
    public bool EnableFpsOnEditor = true;
    public bool EnableFpsOnBuild;

    [Header("Text")]
    public TextAnchor Alignment;
    public Color Color = Color.blue;
    [Range(10, 50)] public int Size = 20;

    [Header("Warning")]
    public int WarningValue = 15;
    public Color WarningColor = Color.red;

    private float _deltaTime;

    //Update -----------------------------------------------------------
    private void Update() {
        // Moving average: each frame moves 10% toward the latest unscaled delta, so time scale
        // does not affect it. An average of 0.020 with a frame of 0.030 becomes 0.021.
        if (EnableFpsOnEditor || EnableFpsOnBuild) {
            //Get delta time
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;            
        }
    }

    //OnGUI -----------------------------------------------------------
    private void OnGUI() {
        // EnableFpsOnEditor draws the label in the editor, EnableFpsOnBuild in a build.
#if UNITY_EDITOR
        if (EnableFpsOnEditor) {
#else
        if (EnableFpsOnBuild) {
#endif
            ShowFpsOnDisplay();
        }
    }

    //ShowFps -----------------------------------------------------------
    private void ShowFpsOnDisplay() {
        GUIStyle guiStyle = new GUIStyle();
        //Set display bounds
        int w = Screen.width, h = Screen.height;
        Rect rect = new Rect(0, 0, w, h);

        //Text calculation
        float fps = 1.0f / _deltaTime;
        string text = fps.ToString("00") + " fps";

        guiStyle.alignment = Alignment;
        guiStyle.fontSize = Size;
        // The cast truncates, so 15.9 fps counts as 15 and shows the warning colour when
        // WarningValue is 15.
        guiStyle.normal.textColor = ((int)fps <= WarningValue) ? WarningColor : Color;

        GUI.Label(rect, text, guiStyle);
    }
}

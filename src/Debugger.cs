/*
 * Every frame, turns off vsync and applies the inspector FPS cap and time scale, so edits take
 * effect live; UpdateDebugText writes to a UI Text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Debugger : MonoBehaviour{
    [SerializeField] private Text text;

    public int FPS;
    public float Timescale;

    void Update(){
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = FPS;
        Time.timeScale = Timescale;
    }

    public int GetFPS(){
        return FPS;
    }

    public void UpdateDebugText(string _text){
        text.text = _text;
    }
}

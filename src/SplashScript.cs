/*
 * Shows a looping 26-frame splash animation while a full-screen overlay clears from opaque, holds,
 * turns opaque again and then loads the MainMenu scene. Update picks the frame from elapsed time,
 * and FixedUpdate steps a string-keyed fade state whose fadeAlpha OnGUI reads to tint the overlay.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
    private void Start()
    {
        this.splashTex = this.frame1;
        // The size must match the number of frame fields, because Update wraps the frame index by
        // this length, so the array defines the loop.
        this.texArray = new Texture2D[26];
        this.texArray[0] = this.frame1;
        this.texArray[1] = this.frame2;
        this.texArray[2] = this.frame3;
        this.texArray[3] = this.frame4;
        this.texArray[4] = this.frame5;
        this.texArray[5] = this.frame6;
        this.texArray[6] = this.frame7;
        this.texArray[7] = this.frame8;
        this.texArray[8] = this.frame9;
        this.texArray[9] = this.frame10;
        this.texArray[10] = this.frame11;
        this.texArray[11] = this.frame12;
        this.texArray[12] = this.frame13;
        this.texArray[13] = this.frame14;
        this.texArray[14] = this.frame15;
        this.texArray[15] = this.frame16;
        this.texArray[16] = this.frame17;
        this.texArray[17] = this.frame18;
        this.texArray[18] = this.frame19;
        this.texArray[19] = this.frame20;
        this.texArray[20] = this.frame21;
        this.texArray[21] = this.frame22;
        this.texArray[22] = this.frame23;
        this.texArray[23] = this.frame24;
        this.texArray[24] = this.frame25;
        this.texArray[25] = this.frame26;
    }

    private void Update()
    {
        // Runs at 25 frames per second of game time: at Time.time 1.5, 37.5 modulo 26 gives 11.5,
        // which truncates to index 11, the twelfth frame.
        this.currentFrame = Time.time * 25f;
        this.currentFrame %= this.texArray.Length;
        this.splashTex = this.texArray[(int)this.currentFrame];
    }

    private void FixedUpdate()
    {
        if (this.fadeState == "IN")
        {
            // From the starting value of 1, about 100 steps of 0.01 bring the overlay to fully
            // transparent.
            this.fadeAlpha -= 0.01f;
            if (this.fadeAlpha < 0f)
            {
                this.fadeAlpha = 0f;
                this.fadeState = "WAIT";
                return;
            }
        }
        else
        {
            if (this.fadeState == "WAIT")
            {
                // During WAIT, fadeAlpha serves as a step counter, falling by 1 from 0 until it
                // passes -120, so the hold lasts about 121 fixed steps before it resets to 0 for
                // OUT.
                this.fadeAlpha -= 1f;
                if (this.fadeAlpha < -120f)
                {
                    this.fadeAlpha = 0f;
                    this.fadeState = "OUT";
                    return;
                }
            }
            else if (this.fadeState == "OUT")
            {
                this.fadeAlpha += 0.01f;
                if (this.fadeAlpha > 1f)
                {
                    this.fadeAlpha = 1f;
                    // Reached once the overlay is fully opaque again, so the scene switch happens
                    // behind a covered screen.
                    Application.LoadLevel("MainMenu");
                }
            }
        }
    }

    private void OnGUI()
    {
        GUI.DrawTexture(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 250, 200f, 500f), this.splashTex);
        GUI.Label(new Rect(Screen.width / 2 - 63, Screen.height / 2 + 240, 200f, 50f), "A Robin Vale Game");
        Color oldColor = GUI.color;
        Color fadeColor = oldColor;
        fadeColor.a = this.fadeAlpha;
        GUI.color = fadeColor;
        // The overlay extends 10 pixels past each screen edge and is tinted by fadeAlpha through
        // GUI.color.
        GUI.DrawTexture(new Rect(-10f, -10f, Screen.width + 20, Screen.height + 20), this.fadeTex);
        // Restoring the colour keeps the tint from carrying into later GUI drawing.
        GUI.color = oldColor;
    }

    public Texture2D fadeTex;

    public Texture2D frame1;

    public Texture2D frame2;

    public Texture2D frame3;

    public Texture2D frame4;

    public Texture2D frame5;

    public Texture2D frame6;

    public Texture2D frame7;

    public Texture2D frame8;

    public Texture2D frame9;

    public Texture2D frame10;

    public Texture2D frame11;

    public Texture2D frame12;

    public Texture2D frame13;

    public Texture2D frame14;

    public Texture2D frame15;

    public Texture2D frame16;

    public Texture2D frame17;

    public Texture2D frame18;

    public Texture2D frame19;

    public Texture2D frame20;

    public Texture2D frame21;

    public Texture2D frame22;

    public Texture2D frame23;

    public Texture2D frame24;

    public Texture2D frame25;

    public Texture2D frame26;

    private Texture2D splashTex;

    private Texture2D[] texArray;

    private float currentFrame;

    private string fadeState = "IN";

    private float fadeAlpha = 1f;
}

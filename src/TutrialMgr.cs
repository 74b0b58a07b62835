/*
 * Runs three step-by-step tutorials, chosen by course id, showing one message per step. A step
 * that shows text leaves ChutrialStep odd and enables the next button; pushStep makes it even and
 * hides the button and text, and the next MgrTutrial call then shows the following message. Odd
 * steps have no case, so repeated MgrTutrial calls do nothing until pushStep runs. Steps that
 * enable no button either move on by themselves or wait on game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutrialMgr : SingletonMonoBehaviour<TutrialMgr> {
    public Image SmartPhoneImage;
    public Image ExplainTextBackImage;
    public TMPro.TextMeshProUGUI ExplainText;
    public RectTransform AreaImage;
    public GameObject JairoWindow;
    public GameObject nextButton;

    /// <summary>
    /// All three tutorials share this counter and each begins at case 0, so it must be back at 0,
    /// for example through resetStep, when a tutorial starts.
    /// </summary>
    public int ChutrialStep = 0;

    // Use this for initialization
    void Start () {
 
	}
	/// <summary>
	/// Ids 0, 1 and 3 select a tutorial; any other id does nothing.
	/// </summary>
	public void MgrTutrial(int courceId)
    {
        if (courceId == 0)
        {
            howToUse();
        }
        if (courceId == 1)
        {
            howToPlay();
        }

        if (courceId == 3)
        {
            howToHard();
        }
    }
    /// <summary>
    /// Overwrites the player's input fields, so it restrains movement only when Move reads them
    /// after this call and before GetPlayerInput sets them again.
    /// </summary>
    void howToUse()
    {   
        // Before step 3 all movement input is cleared, so the player stands still through the
        // opening messages.
        if (ChutrialStep < 3) {
            unityPlayerMove.instance.inputVertical = 0;
            unityPlayerMove.instance.inputHorizontal = 0;
        }

        // Until step 7, input with no sideways part gives no movement at all. Forward input
        // becomes the same tiny creep GetPlayerInput uses for turning on the spot: horizontal 0.5
        // with vertical 0.8 becomes horizontal 0.02 with vertical 0.01.
        if(ChutrialStep < 7)
        {
            if (unityPlayerMove.instance.inputHorizontal == 0)
            {
                unityPlayerMove.instance.inputVertical = 0;
            }

            if (unityPlayerMove.instance.inputVertical > 0.01f)
            {
                unityPlayerMove.instance.inputHorizontal *=0.04f;
                unityPlayerMove.instance.inputVertical = 0.01f;
            }
        }

        switch (ChutrialStep)
        {
                // Case 0 shows JairoWindow and sets step 1 without the button, so the next call
                // runs case 1 at once.
                case 0:
                    JairoWindow.SetActive(true);
                    ChutrialStep = 1;
                break;
                case 1:
                    SmartPhoneImage.gameObject.SetActive(true);
                    RemoveText();
                    ExplainTextBackImage.gameObject.SetActive(true);
                    SetText("まずはそうさをおぼえよう！");
                    ChutrialStep = 2;
                    nextButton.SetActive(true);
                break;
                // Reached only after pushStep has moved the step from 2 to 3.
                case 3:
                    RemoveText();
                    SetText("スマホを左右にかたむけるか画面はしをタップ！");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                case 5:
                    RemoveText();
                    SetText("左右をみわたせたかな？");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                case 7:
                    RemoveText();
                    SetText("スマホを前にかたむけてすすもう！");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                case 9:
                    RemoveText();
                    SetText("左右にかたむけるとすすみながらまがれるよ");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                case 11:
                    RemoveText();
                    SetText("とちゅうでやめたいときははぐるまをおすこと！");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                case 13:
                    RemoveText();
                AreaImage.gameObject.SetActive(false);
                    SetText("そうさのチュートリアルはこれでおしまい！");
                    ChutrialStep++;
                    nextButton.SetActive(true);
                    break;
                // No button is enabled here, so the step stays at 16 and later calls show nothing
                // further.
                case 15:
                    RemoveText();
                    SetText("さいごに、ちかくのオレンジのフラッグにふれろ！");
                    ChutrialStep++;
                    break;
        }
    }
    /// <summary>
    /// Course 1 tutorial: messages about orienteering and the map, then a check that the player has
    /// passed the first control.
    /// </summary>
    void howToPlay()
    {
        switch (ChutrialStep)
        {
            case 0:
                SmartPhoneImage.gameObject.SetActive(true);
                RemoveText();
                ExplainTextBackImage.gameObject.SetActive(true);
                SetText("つぎはゲームのせつめいだ");
                ChutrialStep = 1;
                nextButton.SetActive(true);
                break;
            case 2:
                RemoveText();
                SetText("オリエンテーリングは地図とコンパスをつかうスポーツだ");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 4:
                RemoveText();
                SetText("△からスタートし、すべての○をじゅんばんにつうか、");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 6:
                RemoveText();
                SetText("◎にできるだけはやくむかうことがモクテキだ！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 8:
                RemoveText();
                SetText("○や◎のちゅうしんには、");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 10:
                RemoveText();
                SetText("オレンジいろのコントロールフラッグというモノがある");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 12:
                RemoveText();
                SetText("これにふれないとつうかしたことにならないぞ!");
                ++ChutrialStep;
                nextButton.SetActive(true);
                break;
            case 14:
                RemoveText();
                SetText("地図は画面のうえに表示されるぞ");
                AreaImage.gameObject.SetActive(true);
                // The anchors span the full width and the top 30% of the parent, the same band
                // that GetPlayerInput leaves out of touch steering.
                AreaImage.anchorMin = new Vector3(0, 0.7f);
                AreaImage.anchorMax = new Vector3(1, 1f);
                ChutrialStep++;
                nextButton.SetActive(true);
                break;

            case 16:
                RemoveText();
                SetText("ここにはむかうべき○や◎のほかに");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 18:
                RemoveText();
                SetText("とうこうせんなど、いろいろなじょうほうが表示されるぞ");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 20:
                RemoveText();
                SetText("現在地は赤いマークだ！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 22:
                RemoveText();
                SetText("地図はじどうでかいてんし、むいているほうこうがかならずウエになる！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 24:
                RemoveText();
                SetText("難しいコースになると現在地は表示されなくなるぞ！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 26:
                RemoveText();
                SetText("さらに難しくになるとダミーのフラッグがおかれることも！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 28:
                RemoveText();
                AreaImage.gameObject.SetActive(false);
                SetText("それじゃ、ちずとげんざいちをたよりに○をじゅんばんにたより、");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 30:
                RemoveText();
                SetText("ゴールまでいってみよう");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;

            // No button here: the step goes to 33 and the tutorial waits on the player's progress.
            case 32:
                RemoveText();
                SetText("まずは1とかかれた○へむかえ！");
                ChutrialStep++;
                break;
            case 33:
                // The step advances only once GameMgr.instance.pl.nextpostNo is above 1; the next
                // call then runs case 34.
                if(GameMgr.instance.pl.nextpostNo > 1)
                {
                    ChutrialStep++;
                }
                break;

            // After this message the button leads to step 35, which has no case, so nothing more
            // is shown.
            case 34:
                RemoveText();
                SetText("そのちょうし！");
                ChutrialStep++;
               nextButton.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Course 3 tutorial: messages about play without the position marker, showing the map band at
    /// step 2 and hiding it at step 4.
    /// </summary>
    void howToHard()
    {
        switch (ChutrialStep)
        {
            case 0:
                RemoveText();
                ExplainTextBackImage.gameObject.SetActive(true);
                SetText("ここからがほんばん！");
                ChutrialStep = 1;
                nextButton.SetActive(true);
                break;
            case 2:
                RemoveText();
                SetText("地図に現在地が表示されなくなるぞ！");
                AreaImage.gameObject.SetActive(true);
                AreaImage.anchorMin = new Vector3(0, 0.7f);
                AreaImage.anchorMax = new Vector3(1, 1f);
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 4:
                RemoveText();
                AreaImage.gameObject.SetActive(false);
                SetText("そのかわり、タップで地図をじゆうにうごかせる！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 6:
                RemoveText();
                SetText("地図のほうこうはたちどまったときに");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;


            case 8:
                RemoveText();
                SetText("しんこうほうこうがウエになるようしゅうせいされる");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 10:
                RemoveText();
                SetText("とうこうせんやけしきから、現在地をもとめるんだ！");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;

            case 12:
                RemoveText();
                SetText("どうしてもわからないときは,しばらくそのばでじっとしよう");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;
            case 14:
                RemoveText();
                SetText("じかんはロスするけど、現在地がわかるよ");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;



            case 16:
                RemoveText();
                SetText("ひきつづき、ゲームをたのしんでね");
                ChutrialStep++;
                nextButton.SetActive(true);
                break;

            // Clears the last message and moves to step 19 without the button; no case follows, so
            // no more text appears.
            case 18:
                RemoveText();
                ChutrialStep++;
                break;

        }
    }

    public void resetStep()
    {
        ChutrialStep = 0;
    }
    /// <summary>
    /// Moves the step from odd to even and hides the button and message; the text for the new step
    /// appears on the next MgrTutrial call.
    /// </summary>
    public void pushStep()
    {  
        ChutrialStep++;
        nextButton.SetActive(false);
        RemoveText();
    }

    /// <summary>
    /// Hides the phone image, the message back, the button and the area highlight; JairoWindow and
    /// the step number are left as they are.
    /// </summary>
    public void vanishWindow()
    {
        SmartPhoneImage.gameObject.SetActive(false);
        ExplainTextBackImage.gameObject.SetActive(false);
        nextButton.SetActive(false);
        AreaImage.gameObject.SetActive(false);
    }
    void SetText(string mes)
    {
        ExplainText.text = mes;
        // Slides the message back to its local origin over one second, starting from wherever
        // RemoveText placed it.
        iTween.MoveTo(ExplainTextBackImage.gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 1f, "islocal", true));
    }
    void RemoveText()
    {
        // Sets the world position, not the local one, to x 700, and the next SetText slide starts
        // from there.
        ExplainTextBackImage.GetComponent<RectTransform>().position = new Vector3(700, 0, 0);
    }
}

/*
 * Shows scripted dialogue one character at a time and keeps a scrolling backlog of what was said.
 * StartTalk picks a panel, sets fonts and size, loads the first line and starts
 * ProgressiveViewSentence. When the reveal ends, that coroutine either finishes the talk at once
 * or stores a callback. A touch (NextTextForTouchPanel) either cuts the reveal short or runs that
 * callback, which loads the next line or closes the panels. Both endings continue the event flow
 * through EventManager.AdditionalRunEventNode. Every line shown is added to BackLogDic, which
 * ViewBackLog turns into UI elements and CloseBackLog destroys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TalkManager : SingletonMonoBehaviour<TalkManager>
{
	//会話をスタートする
	//会話の内容：oriinalscenario ,表示位置 ,顔アイコン ,セーブ有無 ,スキップの有無 ,戻るの有無
	[SerializeField, Range(0.001f, 0.3f)] float intervalForCharacterDisplay = 0.1f;//カウントアップの速度

	/// <summary>
	/// ViewBackLog opens only from Idle, and CloseBackLog acts only when Open and then returns to
	/// Idle.
	/// </summary>
	public enum eBackLogStatus
	{
		Idle = 0,
		Close = 1 ,
		Open = 2 ,
	}

	//現在の行
	int currentLine = -1;
	//現在の文
	string currentText = string.Empty;
	//経過時間
	float timeElapsed = 1.0f;
	//今の何文字目か
	int lastUpdateCharacter = -1;

	public Canvas textWindowCanvas;
	Text subtitleText;

	public GameObject monologuePanel ;		//独白パネル
	public GameObject bigPanel ;
	public GameObject normalPanel ;
	public GameObject smallPanel ;
	public GameObject subPanel ;
	/// <summary>
	/// When true, the talk ends as soon as the line is fully shown, with no touch needed. The panel
	/// is left visible and the flag is cleared.
	/// </summary>
	public GameObject namePanel ; bool notRemovePanel;
	public GameObject subNamePanel ;
	public GameObject ViewBackLogButton ;	//回想ボタン
	public GameObject ViewAButtonIcon ;		//画面左下に表示するAボタンののアイコン
	GameObject currentPanel , currentNamePanel; 

	public string[] scenarios;
	/// <summary>
	/// Wrapped around each line both on screen and in the backlog.
	/// </summary>
	string bracket1 = "「";
	string bracket2 = "」";
	/// <summary>
	/// True only for the monologue panel (type 3), which has no name panel and logs an empty
	/// speaker name.
	/// </summary>
	bool fillText ;

	/// <summary>
	/// Total reveal time of the current line, in seconds: its length times the per-character
	/// interval.
	/// </summary>
	float timeUntilDisplay = 0;
	/// <summary>
	/// The normal panel's original font size, cached on first use so that shrinking for long text
	/// can be undone.
	/// </summary>
	int currentFontSize ;

	//0：何もしてない
	//1：今会話中
	//2：前置完了
	//3：全ての会話完了の待機状態
	public enum eStatus{
		Idle = 0 ,
		Stream = 1 ,
		PreDone = 2 , 
		Done = 3 ,
	}
	/// <summary>
	/// Stream while characters appear, PreDone once a touch asks for the rest, Done when the line
	/// is complete and waiting for a touch. It returns to Idle after a reset or a notRemove finish.
	/// </summary>
	public eStatus state = eStatus.Idle;

	/// <summary>
	/// Keys only grow, so iterating the values gives oldest-first order. The dictionary is capped
	/// at 100 entries.
	/// </summary>
	public SortedDictionary<int, string[]> BackLogDic = new SortedDictionary<int, string[]>();
	public GameObject BackLogCanvas;//回想キャンバス
	public GameObject BackLogElementPref;//回想要素プレファブ
	public GameObject CloseBackLogButton;//回想を閉じるボタン

	public eBackLogStatus BackLogStatus = eBackLogStatus.Idle;
	/// <summary>
	/// Button sound on the first advancing touch of a talk only. It is cleared after it plays.
	/// </summary>
	bool callSEonNextTocuh = true;

	/// <summary>
	/// Set when a line finishes and consumed by the next touch while Done.
	/// </summary>
	event System.Action BalloonCallBackMethod;//吹き出し閉じた時のイベント

	void Start () {
	}
	

	void Update () {
        //Bボタンで戻る
        if (ControllerManager.CM.GetButtonUp(B_KEY.B))
        {
            // Harmless outside the backlog, because CloseBackLog returns unless the backlog is
            // Open.
            CloseBackLog();
        }
    }

	/// <summary>
	/// talkSpeed is seconds per character, and zero or less shows the whole line at once. An empty
	/// or null scenario array is ignored.
	/// </summary>
	public void StartTalk(string[] originScenarios = null , string _nameText = "*" ,string _bracket1 = "「" , string _bracket2 = "」" ,	int panelType = 1 , int fontType = 0 , float talkSpeed = 0.03f , bool notRemove = false , bool _callSEonNextTocuh = true)
    {
		//エラーケア
		if (originScenarios == null || originScenarios.Length == 0) {
			return;
		}

		bracket1 = _bracket1;
		bracket2 = _bracket2;

		state = eStatus.Stream;
		if(talkSpeed <= 0.0f)
		{
			state = eStatus.PreDone;
		}
		else	
		{
			intervalForCharacterDisplay = talkSpeed;
			// Languages other than JP and CH reveal faster. For example, 0.03 becomes 0.0222 for
			// KO, 0.015 for TH and 0.0125 for EN.
			if(DataManager.sv.readDataOnDLC.language == Language.KO)			intervalForCharacterDisplay /= 1.35f;
			else if(DataManager.sv.readDataOnDLC.language == Language.TH)		intervalForCharacterDisplay /= 2f;
			else if(DataManager.sv.readDataOnDLC.language != Language.JP && DataManager.sv.readDataOnDLC.language != Language.CH)	intervalForCharacterDisplay /= 2.4f;
		}

		notRemovePanel = notRemove;
		fillText = false;

        //パネルタイプによって異なる
        if (panelType == 0) {
			// Types 0 to 2 share namePanel and type 4 uses the sub panels. Any other value keeps
			// the panels chosen by the previous call.
			currentPanel = bigPanel ;
			currentNamePanel = namePanel;
		} else if (panelType == 1) {
			currentPanel = normalPanel ;
			currentNamePanel = namePanel;
		} else if (panelType == 2) {
			currentPanel = smallPanel ;
			currentNamePanel = namePanel;
		}else if(panelType == 3){
			currentPanel = monologuePanel;
			fillText = true;
		}else if(panelType == 4){
			currentPanel = subPanel;
			currentNamePanel = subNamePanel;
		}

		//表示する
		textWindowCanvas.gameObject.SetActive (true);
		currentPanel.SetActive (true);
		if(panelType != 3)currentNamePanel.SetActive (true);

		//panelの外にあるvrボタン
		if(panelType != 3){
			ViewBackLogButton.SetActive (true);
			// Moves the backlog button to a fixed position on every talk.
			SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1050 , 0.0f);

			ViewAButtonIcon.SetActive(true);
        }

		// The shown text is a child named "Text" of the chosen panel, so every panel prefab needs
		// one.
		subtitleText = currentPanel.transform.Find ("Text").GetComponent<Text> ();
		Font font = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageFont();
		subtitleText.font = font;
		subtitleText.lineSpacing = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageLineSpacing();
		callSEonNextTocuh = _callSEonNextTocuh;

		//名前欄（名前によって背景のサイズが異なるのに対応）
		if(panelType != 3)currentNamePanel.transform.Find ("Text").GetComponent<Text> ().text = _nameText;
		if (panelType != 3)currentNamePanel.transform.Find ("Text").GetComponent<Text> ().font = font;

        scenarios = originScenarios;

		// currentLine is -1 after ResetTalkPanel or a notRemove finish, so this loads
		// scenarios[0].
		if (currentLine < scenarios.Length - 1) SetNextLine ();

		// Lines of 150 or more characters outside JP and CH shrink the text to 80%, for example 40
		// to 32. Shorter lines restore the cached size. Only normalPanel's text is resized,
		// whichever panel is active.
		if (currentText.Length >= 150) {
			if(DataManager.sv.readDataOnDLC.language != Language.JP && DataManager.sv.readDataOnDLC.language != Language.CH)
			 {
				if (currentFontSize == 0) currentFontSize = normalPanel.transform.Find ("Text").GetComponent<Text> ().fontSize;
				normalPanel.transform.Find ("Text").GetComponent<Text> ().fontSize = (int)(currentFontSize *0.8f) ;//全ての言語の文字数が日本語版より圧倒的に多いので
			 }
		}else{
			if (currentFontSize == 0) {
				currentFontSize = normalPanel.transform.Find ("Text").GetComponent<Text> ().fontSize;
			} else {
				normalPanel.transform.Find ("Text").GetComponent<Text> ().fontSize = currentFontSize ;
			}
		}


		StartCoroutine (ProgressiveViewSentence ());

		//回想に入れる
		InsertTextToBackLog (panelType == 3 ? "" : _nameText, bracket1+currentText+bracket2);
	}

    //吹き出しをタッチで読み進める
    public void NextTextForTouchPanel()
    {
        //Doneの場合はnullでも押したい
        StartCoroutine(NeXtTextForTouchPanelCoroutin());

    }

    /// <summary>
    /// Does nothing in PreDone or Idle. Clearing the callback after it runs keeps the next line's
    /// callback, because ProgressiveViewSentence always yields at least once before it assigns a
    /// new one.
    /// </summary>
    private IEnumerator NeXtTextForTouchPanelCoroutin() { 
        //まだ全部出し切ってないからカウントアップを終える
        if (state == eStatus.Stream){
			// The running reveal sees this next frame and jumps to the full line.
			state = eStatus.PreDone;
		}else if(state == eStatus.Done){
			if (BalloonCallBackMethod != null){
                if (callSEonNextTocuh)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(0);
                    callSEonNextTocuh = false;
                }

                //wait a frame
                yield return null;
                BalloonCallBackMethod?.Invoke();
                BalloonCallBackMethod = null;
			}
		}
    }

	private void SetNextLine(){
		currentLine++;
		currentText = scenarios [currentLine];
		lastUpdateCharacter = -1;
	}

	private IEnumerator ProgressiveViewSentence()
	{
		timeUntilDisplay = currentText.Length * intervalForCharacterDisplay;
		timeElapsed = Time.time;
		// lastUpdateCharacter starts at -1, so the loop runs at least once, even for an empty
		// line.
		while (currentText.Length > lastUpdateCharacter)
		{
			if(state == eStatus.PreDone){
				//全部表示させて終了
				yield return null;
				break;
			}

			// Characters shown grow linearly with time. Halfway through a 0.5-second reveal of 40
			// characters, 20 are visible.
			int displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * currentText.Length);
			if (displayCharacterCount > currentText.Length) displayCharacterCount = currentText.Length;

			// 前回から文字数に変化があった場合
			if (displayCharacterCount > lastUpdateCharacter)
			{
				//吹き出しごとに分岐
				if(!fillText)
					subtitleText.text = bracket1+ currentText.Substring(0, displayCharacterCount)+FillCurrentTextForSpace(currentText.Substring(displayCharacterCount)) ;
				else
					subtitleText.text = bracket1+ currentText.Substring(0, displayCharacterCount)+FillCurrentTextForSpace(currentText.Substring(displayCharacterCount)) ;

				// The hidden rest is still laid out but drawn fully transparent, so the wrapped
				// text holds its final positions from the start. The closing bracket is added only
				// when the reveal ends.
				lastUpdateCharacter = displayCharacterCount;
			}

			yield return null;

		}

		//全部表示出来たら必ず表示
		subtitleText.text = bracket1+ currentText+bracket2;
		state = eStatus.Done;

		// Ends the talk immediately and skips the touch callback entirely.
		if(notRemovePanel)
		{
			state = eStatus.Idle;
			notRemovePanel = false;
			currentLine = -1;
			SingletonMonoBehaviour<EventManager>.Instance.AdditionalRunEventNode();
		}
		else
		{
			//吹き出しは閉じるがフラグを返さない
			if (currentLine < scenarios.Length - 1){

				// When lines remain, the next touch loads the next line, logs it with the current
				// speaker name and reveals it.
				BalloonCallBackMethod = delegate {
					SetNextLine();
					state = eStatus.Stream;
					InsertTextToBackLog (fillText ? "" : currentNamePanel.transform.Find ("Text").GetComponent<Text> ().text, bracket1+currentText+bracket2);
					StartCoroutine (ProgressiveViewSentence ());
				};
			}else{

				//吹き出し閉じるフラグ or SKIPした時に呼ばれる
				BalloonCallBackMethod = delegate {
					// On the last line, the next touch hides every panel and continues the event.
					ResetTalkPanel();
					SingletonMonoBehaviour<EventManager>.Instance.AdditionalRunEventNode();
				};
			}
		}
	}

	public void ResetTalkPanel(){
		state = eStatus.Idle;
		textWindowCanvas.gameObject.SetActive(false);
		bigPanel.SetActive (false);
		normalPanel.SetActive(false);
		smallPanel.SetActive(false);
		monologuePanel.SetActive(false);
		subPanel.SetActive(false);
		namePanel.SetActive(false);
		subNamePanel.SetActive(false);
		ViewBackLogButton.SetActive (false);
		ViewAButtonIcon.SetActive(false);
		// Lets the next StartTalk begin from the first line.
		currentLine = -1;
	}

	private string FillCurrentTextForSpace (string hiddenText){
		// Alpha 00 makes the enclosed text invisible.
		return "<color=#FFFFFF00>"+hiddenText+"</color>";
	}



	//------------------以下回想------------------

	//Dictionaryに回想を投入
	void InsertTextToBackLog(string chara , string text){
		// Empty dictionaries yield key 0, so the first key is 1. Removing old entries makes Count
		// smaller than the keys, so the highest key is used instead. After 101 inserts the keys
		// are 2 to 101, and the next key is 102.
		var maxKey = BackLogDic.LastOrDefault().Key;	//Countは飛ぶことがある
		BackLogDic.Add(maxKey+1 , new string[]{chara , text});
		//100を超えたら減らす
		if (BackLogDic.Count > 100) {
			var minKey = BackLogDic.First().Key;
			BackLogDic.Remove (minKey);
		}
	}
		
	public void ViewBackLog(){

		// Stops a second open from duplicating the elements.
		if (BackLogStatus == eBackLogStatus.Close || BackLogStatus == eBackLogStatus.Open) return;

		// The button is visible only during a non-monologue talk.
		if (!ViewBackLogButton.activeSelf) return;

		BackLogStatus = eBackLogStatus.Open;

		textWindowCanvas.gameObject.SetActive (true);
        
        BackLogCanvas.SetActive(true);
        Transform content = BackLogCanvas.transform.Find("Viewport/Content");

        // Gives controller navigation a starting point on the close button.
        EventSystem.current.SetSelectedGameObject(CloseBackLogButton);


        foreach (string[] t in this.BackLogDic.Values)
        {
			// One element per entry, oldest first, each using the current language's font.
			GameObject go = Instantiate(BackLogElementPref , content , false);
			go.transform.Find("CharaText").GetComponent<Text>().text = t[0];
			go.transform.Find("MainText").GetComponent<Text>().text = t[1];
			go.transform.Find("CharaText").GetComponent<Text>().font = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageFont();
			go.transform.Find("MainText").GetComponent<Text>().font = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageFont();
		}
	}

	//閉じるボタンに登録する
	void CloseBackLog()
	{
		// Restores focus to whichever UtilManager panel is open, or to nothing when its UI is
		// closed.
		if (BackLogStatus != eBackLogStatus.Open) return;

		if(SingletonMonoBehaviour<UtilManager>.Instance.CheckStatus ==UtilManager.eCheckStatus.Open )
		{
			EventSystem.current.SetSelectedGameObject(SingletonMonoBehaviour<UtilManager>.Instance.InitialButtonGameObjectOnCheckPanel);
		}
		else if(SingletonMonoBehaviour<UtilManager>.Instance.UiStatus ==UtilManager.eUiStatus.Close )
		{
			EventSystem.current.SetSelectedGameObject(null);
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(SingletonMonoBehaviour<UtilManager>.Instance.InitialButtonGameObjectOnUiPanelSlide);
		}


        BackLogCanvas.SetActive(false);
        //要素を全て削除
        foreach (Transform t in BackLogCanvas.transform.Find("Viewport/Content"))
        {
            // Unity destroys objects at the end of the frame, so removing the children here does
            // not disturb this loop. Clearing them stops the next open from showing duplicates.
            Object.Destroy(t.gameObject);
        }

		BackLogStatus = eBackLogStatus.Idle;
	}
}

/*
 * Fades three images in and out in turn while the "Start" scene loads in the background, and
 * activates that scene only after the fades end. MoveStartScene polls IsFinishAnim each frame, and
 * the sequence's completion callback is the only place that sets it to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class SplashManager : MonoBehaviour
{
	[SerializeField]
	private Image room6Img;
	[SerializeField]
	private Image misatecImg;
	[SerializeField]
	private Image NorreLorImg;
	[SerializeField]
	private float waitTime = 1.3f;
	private bool IsFinishAnim;

	// Start is called before the first frame update
	void Start()
	{
		IsFinishAnim = false;
		StartCoroutine(ShowSplash());

	}

	private IEnumerator ShowSplash()
	{
		StartCoroutine(MoveStartScene());

		yield return new WaitForSeconds(0.4f);
		Sequence sequence = DOTween.Sequence();
		// With waitTime 1.3, six fades of 1.3 s plus two 0.5 s gaps take 8.8 s, after the 0.4 s
		// delay.
		sequence.Append(DOTween.ToAlpha(() => misatecImg.color, color => misatecImg.color = color, 1f, waitTime));
		sequence.Append(DOTween.ToAlpha(() => misatecImg.color, color => misatecImg.color = color, 0f, waitTime));
		sequence.AppendInterval(0.5f);
		sequence.Append(DOTween.ToAlpha(() => NorreLorImg.color, color => NorreLorImg.color = color, 1f, waitTime));
		sequence.Append(DOTween.ToAlpha(() => NorreLorImg.color, color => NorreLorImg.color = color, 0f, waitTime));
		sequence.AppendInterval(0.5f);
		sequence.Append(DOTween.ToAlpha(() => room6Img.color, color => room6Img.color = color, 1f, waitTime));
		sequence.Append(DOTween.ToAlpha(() => room6Img.color, color => room6Img.color = color, 0f, waitTime));
		sequence.OnComplete(() =>
		{
			IsFinishAnim = true;
		});
	}

	private IEnumerator MoveStartScene()
	{
		yield return new WaitForSeconds(0.1f);
		var loadScene = SceneManager.LoadSceneAsync("Start");
		// Unity holds the load near its end until activation is allowed, so loading overlaps the
		// animation without switching scenes early.
		loadScene.allowSceneActivation = false;
		while (!IsFinishAnim)
		{
			yield return null;
		}
		loadScene.allowSceneActivation = true;
		yield return loadScene;
	}
}

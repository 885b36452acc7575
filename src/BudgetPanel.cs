/*
 * Shows the key and puzzle counts from PlayerPrefs in a panel that slides open and shut with an
 * elastic tween, and opens the store. The key count refreshes whenever Store or FreeKey raises its
 * closed event. A first run grants 20 keys before anything is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Carpet;

public class BudgetPanel : MonoBehaviour 
{
	public GameObject store;
	public Text keyTxt;
    public Text puzzleTxt;
	bool isOpen;
	RectTransform rectTransform;
	// Use this for initialization
	void Start () 
	{
        // firstTime records that the starting 20 keys were granted, so the grant happens once.
        if (PlayerPrefs.GetInt("firstTime", 0) == 0)
        {
            PlayerPrefs.SetInt("key", 20);
            PlayerPrefs.SetInt("firstTime", 1);
        }
		rectTransform = GetComponent<RectTransform>();
		keyTxt.text  = PlayerPrefs.GetInt("key",20).ToString();
        puzzleTxt.text = PlayerPrefs.GetInt("puzzleCount", 0).ToString();
	}

    /// <summary>
    /// Counts flags equal to 1 under keys like Level2-3_PuzzleID:0, with i and j from 1 to 4 and k
    /// from 0 to 3, 64 keys in all.
    /// </summary>
    int GetPuzzleCount()
    {
        int result = 0;
        // read puzzle count
        for (int i = 1; i < 5; i++)
        {
            for (int j = 1; j < 5; j++)
            {
                for (int k = 0; k < 4; k++)
                {
					if(PlayerPrefs.GetInt("Level" + i + "-" + j + "_PuzzleID:"+k,0) == 1)
					{
						result++;
					}
                }
            }
        }
        return result;
    }
	
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps an inactive or destroyed panel off
	/// the static events.
	/// </summary>
	void OnEnable()
	{
		Store.onStoreClosed +=  OnStoreClosed;
		FreeKey.onFreeKeyClosed += OnStoreClosed;
	}

	void OnDisable()
	{
		Store.onStoreClosed -=  OnStoreClosed;
		FreeKey.onFreeKeyClosed -= OnStoreClosed;
	}
	void OnStoreClosed()
	{
		keyTxt.text  = PlayerPrefs.GetInt("key",20).ToString();
	}

	public void ShowOrHidePanel()
	{
		// -86 is the open y and 60 the closed y. isOpen flips as soon as the tween starts, so a
		// click mid-tween heads back from the current y. ignoretimeScale keeps the tween running
		// while time is paused.
		float toValue;
		if(!isOpen)
		{
			toValue = -86f;
		}
		else
		{
			toValue = 60;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", rectTransform.anchoredPosition.y,
		                                      "to", toValue, 
		                                      "time", 1f,
		                                      "onupdatetarget", gameObject, 
		                                      "onupdate", "tweenOnUpdateCallBack",
		                                      "easetype", iTween.EaseType.easeOutElastic,
		                                      "ignoretimeScale", true));
		isOpen = !isOpen;
	}

	/// <summary>
	/// iTween calls this by name every frame; only y changes.
	/// </summary>
	void tweenOnUpdateCallBack(float value)
	{
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, value);
	}

	public void ShopClick()
	{
		GameObject go = Instantiate(store) as GameObject;
		go.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
	}
}

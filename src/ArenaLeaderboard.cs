/*
 * Shows an online leaderboard for one arena and lets the player rename themselves. GetTopScore
 * posts an encrypted request with the device id, arena and period. It then wraps the returned JSON
 * array so JsonHelper can parse it and feeds each row to InsertItem. InsertItem builds the row,
 * adds a spacer where ranks skip, and records the player's own row position in meLocation.
 * MoveToMe uses that position to tween the scroll view to the player's row. The arena field must
 * be set right after instantiation, before Start sends the first request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Carpet;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Text;


public class ArenaLeaderboard : MonoBehaviour
{

    public Sprite[] cups;
    public GameObject item;
    public ScrollRect scrollRect;
    public GameObject content;
    public InputField nameInput;
    public Text nameTxt;
    public GameObject loading;
    public Button navBtn;
    public int arena = 1;

    private RectTransform contentPanel;
    /// <summary>
    /// Rank of the previously inserted row, used to detect gaps between ranks.
    /// </summary>
    int lastID = 0;
    /// <summary>
    /// 1-based position of the player's row among content's children, spacers included; 0 means the
    /// player is not in the list.
    /// </summary>
    public int meLocation = 0;
    MCrypt mcrypt = new MCrypt();
    /// <summary>
    /// Running number of children added for the current result set, spacers included, so it matches
    /// each new row's 1-based child position.
    /// </summary>
    int count = 1;
    public GameObject[] tips;

    void Start()
    {
        nameInput.text = PlayerPrefs.GetString("name");
        nameTxt.text = System.Collections.Fa.faConvert(PlayerPrefs.GetString("name"));
        contentPanel = content.GetComponent<RectTransform>();
        StartCoroutine(GetTopScore("week"));
        // Stays hidden until a result that contains the player's row arrives.
        navBtn.gameObject.SetActive(false);

        // Tips dismissed in an earlier session are flagged in PlayerPrefs and removed at once.
        if (PlayerPrefs.GetInt("tip1", 0) == 1)
        {
            Destroy(tips[0]);
        }
        if (PlayerPrefs.GetInt("tip2", 0) == 1)
        {
            Destroy(tips[1]);
        }
    }

    public void OnChangeName()
    {
        nameInput.text = nameInput.text.Trim();
        // Only trimmed names of 5 to 15 characters are accepted. For example, "abcd " trims to 4
        // characters and is ignored without saving or sending anything.
        if (nameInput.text.Length <= 4 || nameInput.text.Length > 15)
        {
            return;
        }
        nameTxt.text = System.Collections.Fa.faConvert(nameInput.text);
        PlayerPrefs.SetString("name", nameInput.text);
        if (PlayerPrefs.GetInt("tip1", 0) == 0)
        {
            PlayerPrefs.SetInt("tip1", 1);
            Destroy(tips[0]);
        }
        // The name is already saved locally; the server is updated in the background.
        StartCoroutine(ChangeName(nameInput.text));
    }

    /// <summary>
    /// Dropdown indices 0, 1 and 2 select day, week and all-time. Any other index leaves the list
    /// cleared with the loading indicator showing.
    /// </summary>
    public void ChangePeriod(Dropdown dropDown)
    {
        loading.SetActive(true);
        ClearList();
        if (dropDown.value == 0)
        {
            StartCoroutine(GetTopScore("day"));
        }
        else if (dropDown.value == 1)
        {
            StartCoroutine(GetTopScore("week"));
        }
        else if (dropDown.value == 2)
        {
            StartCoroutine(GetTopScore("all-time"));
        }
    }

    /// <summary>
    /// Builds one row from the item prefab, whose children are, in order, rank text, cup image,
    /// name text and score text.
    /// </summary>
    void InsertItem(int i, string name, string score, bool isMe)
    {
        count++;
        // Rank 1 starts a new list, so the gap check begins fresh.
        if (i == 1)
        {
            lastID = 0;
        }
        GameObject go = Instantiate(item) as GameObject;
        go.transform.GetChild(0).GetComponent<Text>().text = i.ToString();

        // A rank jump, such as 3 followed by 5, inserts a spacer first, because the row itself is
        // parented only at the end. With count at 3, the spacer takes slot 4, the row takes slot
        // 5, and count ends at 5.
        if (i - 1 != lastID)
        {
            count++;
            AddSpace();
        }
        // Ranks 1 to 3 get a cup sprite. Other ranks lose the image component so no blank image
        // shows.
        switch(i)
        {
            case 1:
                go.transform.GetChild(1).GetComponent<Image>().sprite = cups[0];
                break;
            case 2:
                go.transform.GetChild(1).GetComponent<Image>().sprite = cups[1];
                break;
            case 3:
                go.transform.GetChild(1).GetComponent<Image>().sprite = cups[2];
                break;
            default:
                Destroy(go.transform.GetChild(1).GetComponent<Image>());
                break;
        }
        go.transform.GetChild(2).GetComponent<Text>().text = isMe ? System.Collections.Fa.faConvert("شما") : System.Collections.Fa.faConvert(name);
        go.transform.GetChild(3).GetComponent<Text>().text = score;

        if (isMe)
        {
            // count holds this row's 1-based child position, which MoveToMe later reads as
            // meLocation - 1.
            meLocation = count;
            go.transform.GetChild(0).GetComponent<Text>().color = Color.red;
            go.transform.GetChild(2).GetComponent<Text>().color = Color.red;
            go.transform.GetChild(3).GetComponent<Text>().color = Color.red;
        }

        go.transform.SetParent(content.transform, false);
        lastID = i;
    }

    void ClearList()
    {
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void AddSpace()
    {
        var gameObject = new GameObject("Space");
        GameObject go = Instantiate(gameObject) as GameObject ;
        // The template itself is not kept.
        Destroy(gameObject);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(10, 60);
        go.transform.SetParent(content.transform,false);

    }

    /// <summary>
    /// Turns a bare array into an object, e.g. [a,b] becomes {"Items":[a,b]}, which is the form
    /// passed to JsonHelper.FromJson.
    /// </summary>
    string fixJson(string value)
    {
        value = "{\"Items\":" + value + "}";
        return value;
    }

    IEnumerator GetTopScore(string type)
    {

        string request = mcrypt.EncryptString("top-score");
        // Both the request name and the JSON body (device identifier, arena number, period) go
        // through mcrypt before being posted as form fields.
        string value = mcrypt.EncryptString("{\"player-id\":\"" + SystemInfo.deviceUniqueIdentifier + "\", \"scene\":" + arena + ", \"type\":\"" + type + "\"}");

        WWWForm form = new WWWForm();
        form.AddField("request", request);
        form.AddField("value", value);

        WWW post = new WWW("http://leaderboard.example/CarpetLeaderBoard/CarpetLeaderboard.php", form);
        yield return post;


        // On a network error only a log line is printed, so the loading indicator stays visible
        // and the list stays empty.
        if (!string.IsNullOrEmpty(post.error))
        {
            print("Error downloading: " + post.error);
        }
        else {
            // Both counters restart so child positions are counted from this result set alone.
            count = meLocation = 0;
            TopScorePlayer[] tps = JsonHelper.FromJson<TopScorePlayer>(fixJson(post.text));
            for (int i = 0; i < tps.Length; i++)
            {
                // Names arrive as Base64-encoded UTF-8, and isMe is 1 only for the requesting
                // device's row.
                InsertItem(tps[i].rank, Base64Decode(tps[i].name), tps[i].score, tps[i].isMe == 1 ? true : false);
            }
            loading.SetActive(false);
            if (meLocation == 0)
            {
                navBtn.gameObject.SetActive(false);
            }
            else
            {
                navBtn.gameObject.SetActive(true);
            }
        }
    }

    string Base64Encode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    string Base64Decode(string base64EncodedData)
    {
        var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }

    /// <summary>
    /// Sends the Base64-encoded name for this device. On any error it waits one second and starts
    /// itself again, repeating until a request succeeds or the component is destroyed.
    /// </summary>
    IEnumerator ChangeName(string name)
    {

        string request = mcrypt.EncryptString("chnage-name");
        string value = mcrypt.EncryptString("{\"player-id\":\"" + SystemInfo.deviceUniqueIdentifier + "\", \"name\":\"" + Base64Encode(name) + "\"}");

        WWWForm form = new WWWForm();
        form.AddField("request", request);
        form.AddField("value", value);

        WWW post = new WWW("http://leaderboard.example/CarpetLeaderBoard/CarpetLeaderboard.php", form);
        yield return post;

        if (!string.IsNullOrEmpty(post.error))
        {
            yield return new WaitForSeconds(1);
            StartCoroutine(ChangeName(name));
        }

    }

    /// <summary>
    /// Needs meLocation of at least 1, since the navigation button is only active then. Dismisses
    /// tip 1 on first use, then tweens the scroll position over half a second to CenterToItem's
    /// value for the player's row.
    /// </summary>
    public void MoveToMe()
    {
        if (PlayerPrefs.GetInt("tip2", 0) == 0)
        {
            PlayerPrefs.SetInt("tip2", 1);
            Destroy(tips[1]);
        }
        float location = CenterToItem(content.transform.GetChild(meLocation -1).GetComponent<RectTransform>());
        iTween.ValueTo(gameObject, iTween.Hash("from", scrollRect.verticalNormalizedPosition, "to", location, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "MoveScrollToPoition", "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// iTween calls this by name through the onupdate string each frame, so renaming it breaks the
    /// tween.
    /// </summary>
    void MoveScrollToPoition(float vlue)
    {
        scrollRect.verticalNormalizedPosition = vlue;
    }

    /// <summary>
    /// Maps a row's anchored y and sibling index to a vertical scroll position clamped to 0..1. For
    /// example, anchorMin.y 0, row y -600 and index 9 of 20 give (600 + 0.45) / 1000 ≈ 0.6, so the
    /// result is about 0.4.
    /// </summary>
    public float CenterToItem(RectTransform obj)
    {
        float pos = scrollRect.GetComponent<RectTransform>().anchorMin.y - obj.anchoredPosition.y;

        // be sure to divide by the contentsize not the scrollrect size!
        pos += (float)obj.transform.GetSiblingIndex() / scrollRect.content.transform.childCount;

        pos /= 1000;

        pos = Mathf.Clamp01(1 - pos);
        return pos;


    }


    public void OnButtonClick()
    {
        Destroy(gameObject);
    }
}

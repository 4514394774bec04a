/*
 * Shows an icon for a recommended game and forwards clicks on it. On enable it asks
 * GFW_GameItemMgr for the game at positionIndex and remembers that game's key. If a key is already
 * known but no icon is shown, it looks the game up again by that key. The IReStart coroutine
 * downloads the icon URL, turns the texture into a sprite, and shows or hides the image depending
 * on whether the download worked. OnClick reports the click under the stored key.
 */
using FrameWork.Scripts.Module;
using static SDK.Scripts.App.GameSDK;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class MoreGameCtrl : MonoBehaviour
{
    public Image moreGameImage;
    public int positionIndex;
    private string appKey;

    void OnEnable()
    {
        if (string.IsNullOrEmpty(appKey))
        {
            ModuleMgr.Module<GFW_GameItemMgr>().GetRecommendGame(positionIndex, (ret, info, index) =>
            {
                // A failed request leaves the key unset, so the next OnEnable asks again.
                if (!ret)
                {
                    return;
                }
                // The coroutine is started by name so that a download still running from an
                // earlier response can be stopped by name first.
                StopCoroutine("IReStart");
                StartCoroutine("IReStart", info.iconInfo.icon);
                appKey = info.key;
            });
        }
        else if (moreGameImage.sprite == null)
        {
            // Key known but no sprite, for example after a failed download: the icon is fetched
            // again from the cached entry without a new request.
            var data = ModuleMgr.Module<GFW_GameItemMgr>().GetRecommendGameByKey(appKey);
            StartCoroutine("IReStart", data.iconInfo.icon);
        }
    }

    IEnumerator IReStart(string iconUrl)
    {
        var www = new WWW(iconUrl);
        yield return www;
        // On any download error the image object is hidden rather than left showing an old or
        // empty sprite.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            var tex2d = www.texture;
            // Uses the whole texture with a centred pivot.
            var sp = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
            moreGameImage.sprite = sp;
            moreGameImage.gameObject.SetActive(true);
        }
        else
        {
            moreGameImage.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        ModuleMgr.Module<GFW_GameItemMgr>().ClickRecommendGame(appKey, null);
    }
}

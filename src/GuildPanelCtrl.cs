/*
 * Runs a two-step overlay on top of GameMainCtrl. OnShowPanel1 and OnShowPanel2 show one panel
 * each, and their click handlers hide both panels and drive the game.
 */
using UnityEngine;

public class GuildPanelCtrl : MonoBehaviour
{
    public GameObject guildPanel1;
    public GameObject guildPanel2;

    public tk2dSprite anxiaSprite;
    public tk2dSprite fangkaiSprite;

    public GameMainCtrl gameMainCtrl;

    public void OnShowPanel1()
    {
        anxiaSprite.SetSprite("anzhu_eng");
        guildPanel1.SetActive(true);
        guildPanel2.SetActive(false);
    }

    /// <summary>
    /// Plays shacheClip, opens smoke and calls SetStop(true) before hiding both panels.
    /// </summary>
    void Panel1Click()
    {
        SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().shacheClip, false);
        gameMainCtrl.OpenSmoke();
        gameMainCtrl.SetStop(true);
        guildPanel1.SetActive(false);
        guildPanel2.SetActive(false);
    }

    public void OnShowPanel2()
    {
        fangkaiSprite.SetSprite("fangkuai_eng");
        guildPanel1.SetActive(false);
        guildPanel2.SetActive(true);
    }

    public void Panel2Click()
    {
        // Ignores clicks while panel two is hidden. Otherwise it stores guild value 3 and calls
        // OnButtonUp.
        if (guildPanel2.activeSelf)
        {
            PrefsData.SetGuildInt(3);
            gameMainCtrl.OnButtonUp();
            guildPanel1.SetActive(false);
            guildPanel2.SetActive(false);
        }

    }
}

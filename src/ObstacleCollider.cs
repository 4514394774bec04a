/*
 * Reacts when an object named "NPCAR" hits this obstacle, choosing the behaviour by colliderType.
 * Solid hits with types 1 to 5 end the run through GameOver and show a tip: type 3 uses tip id 3,
 * the others use tip id 1. Type 5 also gives this body an explosion impulse, limited by the
 * isCanClick gate that OnBackBool reopens after 2 seconds. Trigger type 7 marks the player dead
 * and shows tip 3 without calling GameOver. Trigger type 9 opens the first guide panel once.
 */
using UnityEngine;
using System.Collections;

public class ObstacleCollider : MonoBehaviour 
{
    /// <summary>
    /// Collision handling reads 1 to 5; trigger handling reads 7 and 9. Any other value makes the
    /// obstacle ignore the car.
    /// </summary>
    public int colliderType;
    /// <summary>
    /// While false, further type-5 hits still end the run but add no impulse.
    /// </summary>
    private bool isCanClick = true;
    void OnCollisionEnter(Collision collision)
    {
        if (colliderType == 5) {
            // The car is recognised by its GameObject name, so a renamed car object is ignored.
            if (collision.gameObject.name == "NPCAR") {
                GameOver(collision);
                if (GameMainCtrl.instance != null) {
                    GameMainCtrl.instance.OnShowCarTips(1, this.transform.position,0);
                }
                // Only acts if this obstacle has its own Rigidbody.
                Rigidbody rdb = gameObject.GetComponent<Rigidbody>();
                if (rdb != null && isCanClick) {
                    isCanClick = false;
                    // The blast centre is 3 units down x and 1 unit down z from the obstacle, with
                    // radius 3 and upward modifier 3, applied as an instant impulse of 200.
                    rdb.AddExplosionForce(200, new Vector3(this.transform.position.x - 3.0f, this.transform.position.y, this.transform.position.z - 1.0f), 3.0f, 3.0f, ForceMode.Impulse); 
                }
                // Started on every type-5 hit, even when the gate was closed, so several timers
                // can run; whichever ends first reopens the gate.
                StartCoroutine("OnBackBool");
            }
        } else if (colliderType == 2) {
            if (collision.gameObject.name == "NPCAR") {
                GameOver(collision);
                if (GameMainCtrl.instance != null)
                {
                    GameMainCtrl.instance.OnShowCarTips(1, this.transform.position,0);
                }
            } 
        } else if (colliderType == 3) {
            if (collision.gameObject.name == "NPCAR") {
                GameOver(collision);
                if (GameMainCtrl.instance != null)
                {
                    // Same as the other solid types except that it shows tip id 3.
                    GameMainCtrl.instance.OnShowCarTips(3, this.transform.position,0);
                }
            } 
        } else if (colliderType == 4) {
            if (collision.gameObject.name == "NPCAR") {
                GameOver(collision);
                if (GameMainCtrl.instance != null)
                {
                    GameMainCtrl.instance.OnShowCarTips(1, this.transform.position,0);
                }
            } 
        } else if (colliderType == 1) {
            if (collision.gameObject.name == "NPCAR") {
                GameOver(collision);
                if (GameMainCtrl.instance != null)
                {
                    GameMainCtrl.instance.OnShowCarTips(1, this.transform.position,0);
                }
            } 
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Marks the player dead and shows a tip, but skips GameOver, so the track is not told to
        // stop and no police or smoke change happens here.
        if (colliderType == 7)
        {
            if (collision.gameObject.name == "NPCAR")
            {
                if (GameMainCtrl.instance != null)
                {
                    GameMainCtrl.instance.SetDead(true);
                    GameMainCtrl.instance.OnShowCarTips(3, this.transform.position, 0);
                }
            }
        } 
        else if (colliderType == 9) 
        {
            if (collision.gameObject.name == "NPCAR")
            {
               if (GameMainCtrl.instance != null)
               {
                   // Runs only while the guide flag is 0 and the track reports the game started.
                   // The flag is set to 1 first, so the panel opens once.
                   if (PrefsData.GetGuildInt() == 0 && TrackManager.instance.GetIsStartGame())
                    {
                        PrefsData.SetGuildInt(1);
                        GameMainCtrl.instance.SetStop(false);
                        GameMainCtrl.instance.OnGuildPanel1();
                    }
               }
             }
        
        }

    }

    IEnumerator OnBackBool()
    {
        yield return new WaitForSeconds(2.0f);
        isCanClick = true;
    }

    /// <summary>
    /// Ends the run: the track is told first, then GameMainCtrl (when present) calls the police and
    /// marks the player dead. Last, smoke is turned off on the colliding car if it has a
    /// DriveCarCtrl.
    /// </summary>
    private void GameOver(Collision collision) 
    {
        // TrackManager.instance is used with no null check, unlike GameMainCtrl.instance.
        TrackManager.instance.SetIsStartGame(false);
        if (GameMainCtrl.instance != null)
        {
            GameMainCtrl.instance.PliceComing();
            GameMainCtrl.instance.SetDead(true);
        }
        if (collision != null)
        {
            DriveCarCtrl driveCar = collision.gameObject.GetComponent<DriveCarCtrl>();
            if (driveCar != null)
            {
                driveCar.OnShowSmoke(false);
            }
        }
    }
}

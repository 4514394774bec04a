/*
 * One lottery card. SetCarSprite sets its car sprite and remembers its strip, pool parent and
 * owning LotteryCtrl. Its first collision frees it and has the owner spawn a replacement on the
 * same strip.
 */
using UnityEngine;

public class LotteryItemCtrl : MonoBehaviour
{
    public tk2dSprite carSprite;
    LotteryCtrl lotteryCtrl;

    Transform carPoolTransform;
    private bool isUpParam = true;

    private int car_id = 1;
    private bool isDouble = true;

    public void SetCarSprite(int carId, Transform poolParent,bool isUp,LotteryCtrl ctrl)
    {
        isDouble = true;
        carSprite.SetSprite("car_" + carId.ToString());
        carPoolTransform = poolParent;
        lotteryCtrl = ctrl;
        isUpParam = isUp;
        car_id = carId;
    }

    public int GetCarId()
    {
        return car_id;
    }

    void OnCollisionEnter(Collision collision)
    {
        // isDouble lets only the first collision after setup act. SetCarSprite resets it when the
        // pool hands the card out again.
        if (isDouble)
        {
            isDouble = false;
            if (carPoolTransform != null)
                LotteryCarPoor.lotteryPool.Free(this.gameObject, carPoolTransform);
            else
                Destroy(this.gameObject);

            if (isUpParam)
                lotteryCtrl.InstanceTopCar();
            else
                lotteryCtrl.InstanceDownCar();
        }
    }
}

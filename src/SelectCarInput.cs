/*
 * Handles input on the car-selection screen, where only horizontal swipes do anything: a swipe
 * left selects the car to the right, a swipe right the car to the left, and every other event is
 * ignored.
 */
using UnityEngine;

public class SelectCarInput : InputBase
{
    SelectCarManager _selectCarManager;
    SelectCarManager selectCarManager
    {
        get
        {
            // Falls back to SelectCarManager.Instance whenever the stored field is null or a
            // destroyed object.
            return _selectCarManager ? _selectCarManager : SelectCarManager.Instance;
        }
    }

    public override void onSceneScreenLeft()
    {
    }

    public override void onSceneScreenMid_Begin()
    {
    }

    public override void onSceneScreenMid_End()
    {
    }

    public override void onSceneScreenRight()
    {
    }

    public override void onSceneSlipLeft()
    {
        selectCarManager.OnSelectRightCar();
    }

    public override void onSceneSlipRight()
    {
        selectCarManager.OnSelectLeftCar();
    }

    public override void onSceneSlipUp()
    {
    }

    public override void onSceneSlipDown()
    {
    }

    public override void onScenePressOn()
    {
    }

    public override void onScenePressUp()
    {
    }
}

/*
 * Routes in-game touch actions to the current player's car controller, but lets the beginner guide
 * take over the left, mid-press and right actions while a tip sequence runs. Each handler first
 * checks the guide, then returns early if the game is paused or its status has reached GameOver or
 * later, and only then forwards the action to the player controller.
 */
using UnityEngine;

// 不同模式下的大部分按钮都是共用的，为了避免switch点，所以分开写
public class GameInput : InputBase
{
    PlayerController _playerController;
    /// <summary>
    /// Fetches the current player controller from SelectCarManager on first use and keeps it. A
    /// different controller is only picked up once the cached reference compares equal to null.
    /// </summary>
    public PlayerController playerController
    {
        get
        {
            if (_playerController == null)
            {
                _playerController = SelectCarManager.Instance.CurPlayerController;
            }
            return _playerController;
    }
    }

    public override void onSceneScreenLeft()
    {
        if (GuidTipsManager.Instance.isTipsing)
        {
            GuidTipsManager.Instance.onLeft();
            return;
        }

        if (GameManager.Instance.IsPause || GameManager.Instance.Status >= GameStatus.GameOver)
        {
            return;
        }

        playerController.onSceneScreenLeft();
    }

    public override void onSceneScreenMid_Begin()
    {
        if (GuidTipsManager.Instance.isTipsing)
        {
            GuidTipsManager.Instance.onMid();
            return;
        }

        if (GameManager.Instance.IsPause || GameManager.Instance.Status >= GameStatus.GameOver)
        {
            return;
        }

        playerController.onSceneScreenMid_Begin();
    }

    /// <summary>
    /// There is no guide check here, so a release reaches the car unless the game is paused or
    /// over; the guide only intercepts the start of a mid press.
    /// </summary>
    public override void onSceneScreenMid_End()
    {
        if (GameManager.Instance.IsPause || GameManager.Instance.Status >= GameStatus.GameOver)
        {
            return;
        }

        playerController.onSceneScreenMid_End();
    }

    public override void onSceneScreenRight()
    {
        if (GuidTipsManager.Instance.isTipsing)
        {
            GuidTipsManager.Instance.onRight();
            return;
        }

        if (GameManager.Instance.IsPause || GameManager.Instance.Status >= GameStatus.GameOver)
        {
            return;
        }
        playerController.onSceneScreenRight();
    }

    // 以下四个，都是不用的
    public override void onSceneSlipLeft()
    {
    }

    public override void onSceneSlipRight()
    {
    }

    public override void onSceneSlipUp()
    {
    }

    public override void onSceneSlipDown()
    {
    }

    /// <summary>
    /// Press events are blocked only by pause, not by game-over status, unlike the screen actions
    /// above.
    /// </summary>
    public override void onScenePressOn()
    {
        if (GameManager.Instance.IsPause)
        {
            return;
        }

        playerController.onScenePressOn();
    }

    public override void onScenePressUp()
    {
        if (GameManager.Instance.IsPause)
        {
            return;
        }

        playerController.onScenePressUp();
    }
}

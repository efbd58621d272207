/// <summary>
/// One input mode; InputManager hands every scene input to the current one.
/// </summary>
public abstract class InputBase
{
    public abstract void onSceneScreenLeft();
    public abstract void onSceneScreenRight();
    public abstract void onSceneScreenMid_Begin();
    public abstract void onSceneScreenMid_End();
    public abstract void onSceneSlipLeft();
    public abstract void onSceneSlipRight();
    public abstract void onSceneSlipUp();
    public abstract void onSceneSlipDown();
    public abstract void onScenePressOn();
    public abstract void onScenePressUp();
}

/*
 * Reads touches each frame, turns them into abstract input events and hands them to whichever
 * InputBase handler is active. The handler starts as SelectCarInput in Start, is cleared by
 * OnSelectCar so touches stop being dispatched, and is replaced by a new GameInput in
 * OnCameraSmoothEnd. distributeInputInfo is public, so other code can raise any event type
 * directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
    static InputManager _instance;
    public static InputManager Instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// When this is null there is no handler, and Update skips touch processing entirely.
    /// </summary>
    InputBase _curInput;
    Vector2 _inputBeginPos;
    int _fingerID; // 记录触控时的id，冲刺的时候用
    public float pressCheckTime = 0.2f;
    [Tooltip("冲刺的区域占整个屏幕高度的比例")]
    public float rushRatio = 0.25f; // 冲刺区域，最上面 rushRatio 的区域

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        _curInput = new SelectCarInput();
    }

    void OnDestroy()
    {
        _curInput = null;
    }

    void Update()
    {
        if (_curInput != null)
        {
            // Only Began, Ended and Canceled phases produce events here, and all map to the mid
            // action. The other input types arrive only through direct calls to distributeInputInfo.
            for (int i = 0; i < Input.touchCount; i++)
            {
                InputType inputType = InputType.Enum_None;
                if (Input.touchCount > 0)
                {
                    // Touches that begin over any UI raycast target are ignored, so pressing a
                    // button does not also drive the car; a release counts anywhere.
                    if (Input.GetTouch(i).phase == TouchPhase.Began && IsPointerOverUIObject(Input.GetTouch(i).position))
                    {
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Began)  // 摇杆，滑动，按住不放
                    {
                        _fingerID = Input.GetTouch(i).fingerId;
                        inputType = InputType.Enum_SceneScreenMid_Begin;
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                    { // 松开
                        // Only the finger of the most recent began touch can end a press. If
                        // finger 0 begins and then finger 1 begins, lifting finger 0 sends nothing
                        // and lifting finger 1 sends the end event.
                        if (_fingerID == Input.GetTouch(i).fingerId)
                        {
                            inputType = InputType.Enum_SceneScreenMid_End;
                        }
                    }
                    // An Enum_None result, from an ignored touch or a moved or stationary phase,
                    // is still passed on and falls into the no-op case.
                    distributeInputInfo(inputType);
                }
            }
        }
    }

    public void distributeInputInfo(InputType _inputType)
    {
        switch (_inputType)
        {
            case InputType.Enum_None: break;
            case InputType.Enum_SceneScreenLeft: _curInput.onSceneScreenLeft(); break;
            case InputType.Enum_SceneScreenMid_Begin: _curInput.onSceneScreenMid_Begin(); break;
            case InputType.Enum_SceneScreenMid_End: _curInput.onSceneScreenMid_End(); break;
            case InputType.Enum_SceneScreenRight: _curInput.onSceneScreenRight(); break;
            case InputType.Enum_SceneSlipLeft: _curInput.onSceneSlipLeft(); break;
            case InputType.Enum_SceneSlipRight: _curInput.onSceneSlipRight(); break;
            case InputType.Enum_SceneSlipUp: _curInput.onSceneSlipUp(); break;
            case InputType.Enum_SceneSlipDown: _curInput.onSceneSlipDown(); break;
            case InputType.Enum_ScenePressOn: _curInput.onScenePressOn(); break;
            case InputType.Enum_ScenePressUp: _curInput.onScenePressUp(); break;
            default: break;
        }
    }

    /// <summary>
    /// Raycasts through every raycaster of the current EventSystem at the screen point; any hit
    /// counts as over UI, not just a button.
    /// </summary>
    bool IsPointerOverUIObject(Vector2 _pos)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = _pos;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    bool IsPointerOverGameObject(int fingerId)
    {
        EventSystem eventSystem = EventSystem.current;
        return (eventSystem.IsPointerOverGameObject(fingerId) && eventSystem.currentSelectedGameObject != null);
    }

    public void OnSelectCar()
    {
        // Clearing the handler stops Update from dispatching touches until OnCameraSmoothEnd
        // installs the in-game handler.
        _curInput = null;
    }

    public void OnCameraSmoothEnd()
    {
        _curInput = new GameInput();
    }
}

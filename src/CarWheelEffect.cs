/*
 * Leaves a chain of skid marks under a wheel and can spin the wheel mesh. Each frame a ray of
 * length 1 along the wheel's local down axis looks for the road. A new mark is added once the hit
 * point is more than 0.25 units from the last one, and LastIndex links it to the previous mark.
 * Missing the road, isShow being false, or re-enabling sets LastIndex to -1, so the next mark
 * starts a new strip.
 */
using DG.Tweening;
using UnityEngine;

public class CarWheelEffect : MonoBehaviour
{
    public float wheelSpeed = 720f;
    bool isShow = true;
    Skidmarks skidmarks;
    Vector3 LastPosition;
    int LastIndex;
    ParticleSystem _particleSystem;
    Transform _wheelTrans;
    Transform _skidSmoke;
    bool _bRotateWheel;

    // Use this for initialization
    void Start()
    {
        skidmarks = Skidmarks.Instance;
        RaycastHit rayCastHit;
        if (Physics.Raycast(transform.position, -Vector3.up, out rayCastHit, 100))
        {
            LastPosition = rayCastHit.point;
        }

    }
    void OnEnable()
    {
        LastIndex = -1;
    }
    void OnDestroy()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(isShow)
        {
            RaycastHit raycastHit;
            if (Physics.Raycast(transform.position, -transform.up, out raycastHit, 1f))
            {
                if (raycastHit.transform.tag == "Road" && Vector3.Distance(raycastHit.point, LastPosition) > 0.25)
                {
                    LastPosition = raycastHit.point;
                    LastIndex = skidmarks.AddSkidMark(raycastHit.point, raycastHit.normal, 1f, LastIndex);
                }
            }
            else
            {
                LastIndex = -1;
            }
        }
        else
        {
            LastIndex = -1;
        }



        if (_bRotateWheel)
        {
            // wheelSpeed is in degrees per second, so 720 means two turns per second about local
            // y.
            _wheelTrans.Rotate(new Vector3(0, 1, 0), Time.deltaTime * wheelSpeed, Space.Self);
        }
    }
}

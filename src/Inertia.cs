/*
 * Moves the camera rig refObject by dragging, with a fling that continues after release and eases
 * to a stop. In the editor the drag comes from the mouse axes; elsewhere it comes from a single
 * touch's deltaPosition, scaled down by fixed factors. In GameModel.FPSMode the drag moves the rig
 * sideways and up or down, and its height sets the pitch; otherwise it pans along x and z. Four
 * marker transforms bound the motion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//main camera controller
public class Inertia : MonoBehaviour {
    /// <summary>
    /// Per-frame motion. After release it starts from avgSpeed and decays toward zero by lerpSpeed
    /// times deltaTime each frame.
    /// </summary>
    public Vector3 speed;
    public Vector3 avgSpeed;
    private bool dragging;
    private Vector3 targetSpeedX;
    public float rotationSpeed;
    public float lerpSpeed;
    private Touch theTouch;

    public Transform refObject;

    //camera boundaries
    [SerializeField]
    private Transform _minXPos;
    [SerializeField]
    private Transform _maxXPos;
    [SerializeField]
    private Transform _minZPos;
    [SerializeField]
    private Transform _maxZPos;

    public static Inertia Instance;

    [SerializeField]
    private Text _debugText;

    void Start() {
        dragging = false;
        Instance = this;
    }

    /// <summary>
    /// True once the camera is within 7 units of the maximum x bound.
    /// </summary>
    public bool CameraNearEnemyCastle() {
        if (transform.position.x > (_maxXPos.position.x - 7f)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True once the camera is within 10 units of the minimum x bound.
    /// </summary>
    public bool CameraNearPlayerCastle() {
        if (transform.position.x < (_minXPos.position.x + 10f)) {
            return true;
        }
        return false;
    }

    //if mouse above joystick area
    private bool IsMouseOverJoystick() {
        // Any UI element under the pointer also counts as the joystick area.
        if (EventSystem.current.IsPointerOverGameObject()) {
            return true;
        }
        // The joystick area is the bottom-left region, at most 30% of the width and 50% of the
        // height.
        if ((Input.mousePosition.x / Screen.width) > 0.3f || (Input.mousePosition.y / Screen.height) > 0.5f) {
            return false;
        }
        return true;
    }

    //same as above, but for touch
    private bool IsTouchOverJoystick(int touchIndex) {
        // An index at or past the current touch count returns false without reading Input.touches.
        if (touchIndex < Input.touchCount) {
            if ((Input.touches[touchIndex].position.x / Screen.width) > 0.3f || (Input.touches[touchIndex].position.y / Screen.height) > 0.5f) {
                return false;
            }
            return true;
        }
        return false;
    }

    void Update() {
        var mouseX = Input.mousePosition.x;
        var mouseY = Input.mousePosition.y;

        //just a mouse click or touch position
        var mouseXPos = mouseX / Screen.width; 
        var mouseYPos = mouseY / Screen.height;

        //some limiters
        bool mouseClick = mouseXPos > 0.1f && mouseYPos < 0.85f;

        float boundary = 100f;

        //if Unity editor
        if (Application.isEditor) {
            if (Input.GetMouseButtonUp(0) || !mouseClick) {
                dragging = false;
            }

            if (Input.GetMouseButtonDown(0) && mouseClick) {
                dragging = true;
            }
            // While the button is held, speed follows the raw mouse axes and avgSpeed trails it by
            // a factor of 5 times deltaTime, so the fling reflects the last moments of the drag.
            if (Input.GetMouseButton(0) && dragging) { 
                speed = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
                avgSpeed = Vector3.Lerp(avgSpeed, speed, Time.deltaTime * 5f);
            } else {
                if (dragging == true) {
                    speed = avgSpeed;
                    dragging = false;
                }
                float t = Time.deltaTime * lerpSpeed;
                speed = Vector3.Lerp(speed, Vector3.zero, t); 
            }
            var newPos = transform.position;

            // Until 0.2 seconds after GameModel.FPSModeStartTime, all motion is zeroed so no
            // earlier fling carries over.
            if (Time.timeSinceLevelLoad < GameModel.FPSModeStartTime + 0.2f) {
                speed = Vector3.zero;
                avgSpeed = speed;
            }

            if (GameModel.FPSMode) {
                // Above height 25 the camera sinks at 30 units per second, but only once 0.2
                // seconds have passed since the last recoil.
                if (transform.position.y > 25f && Time.timeSinceLevelLoad > GameModel.LastFPSRecoilTime + 0.2f) {
                    transform.Translate(0, -30f * Time.deltaTime, 0);
                }
                newPos.x += speed.x;
                newPos.y += speed.y;

                var maxY = 25f;
                var minY = 18f;

                if (speed.x > 0) {
                    if (newPos.x < _maxXPos.position.x) {
                        refObject.Translate(speed.x, 0, 0);
                    }
                }

                if (speed.x < 0) {
                    if (newPos.x > _minXPos.position.x) {
                        refObject.Translate(speed.x, 0, 0);
                    }
                }

                // SniperRecoil.AddedHeight is added to the vertical move, and when it is nonzero
                // it lifts the maxY cap.
                if (speed.y > 0 || SniperRecoil.AddedHeight > 0) {
                    if ((newPos.y + speed.y) < maxY || SniperRecoil.AddedHeight != 0) {
                        refObject.Translate(0, speed.y + SniperRecoil.AddedHeight, 0);
                    }
                } else if (speed.y < 0 || SniperRecoil.AddedHeight < 0) {
                    if ((newPos.y + speed.y) > minY) {
                        refObject.Translate(0, speed.y + SniperRecoil.AddedHeight, 0);
                    }
                }

                // A lower rig pitches down more. With minY 18 and maxY 25, height 18 gives
                // anglePos 1 and 50 degrees, and 20.5 gives 0.5 and 30 degrees. From 23 up the
                // value is 0 or less, and Mathf.Lerp clamps it to 10 degrees.
                float anglePos = 1f - (((refObject.position.y - minY) / maxY) * 5f);

                refObject.localEulerAngles = new Vector3(Mathf.Lerp(10f, 50f, anglePos), 0f, 0f);

            } else {

                newPos.x -= speed.x * 0.1f;
                newPos.z -= speed.y * 10f;

                // Leaving the z range stops the vertical part of the drag or fling.
                if (newPos.z > _maxZPos.position.z || newPos.z < _minZPos.position.z) {
                    speed.y = 0f;
                }

                // Motion is skipped entirely when the predicted x lies outside the bounds.
                if (newPos.x < _maxXPos.position.x) {
                    if (newPos.x > _minXPos.position.x) {
                        refObject.Translate(-speed.x, speed.y * 10f * Time.deltaTime, speed.y * 10f * Time.deltaTime);
                    }
                }
            }
        } else {
            if (Input.GetMouseButtonDown(0) && mouseClick) {
                dragging = true;
            }

            // Only a single touch drives the drag; with more touches the code falls through to the
            // decay below.
            if (Input.touchCount == 1 && dragging && mouseClick)
            {
                theTouch = Input.GetTouch(0);
                speed = new Vector3(theTouch.deltaPosition.x, theTouch.deltaPosition.y, 0f);

                // Within 100 units of either x bound, avgSpeed restarts from zero each frame,
                // which keeps the fling near the edges small.
                if (transform.position.x < _minXPos.position.x + boundary) {
                    avgSpeed = Vector3.zero;
                }

                if (transform.position.x > _maxXPos.position.x - boundary) {
                    avgSpeed = Vector3.zero;
                }

                avgSpeed = Vector3.Lerp(avgSpeed, speed, Time.deltaTime);
            } else {
                // A fling starts only when all fingers are lifted or the pointer is in the
                // excluded zone.
                if (Input.touchCount == 0 || !mouseClick) {
                    if (dragging == true) {
                        speed = avgSpeed;
                        dragging = false;
                    }
                }

                float t = Time.deltaTime * lerpSpeed;
                speed = Vector3.Lerp(speed, Vector3.zero, t);
            }

            if (Time.timeSinceLevelLoad < GameModel.FPSModeStartTime + 0.2f) {
                speed = Vector3.zero;
                avgSpeed = speed;
            }

            var newPos = transform.position;

            if (GameModel.FPSMode) {
                var maxY = 25f;
                var minY = 17f;

                if (transform.position.y > 25f && Time.timeSinceLevelLoad > GameModel.LastFPSRecoilTime + 0.2f) {
                    transform.Translate(0, -30f * Time.deltaTime, 0);
                }

                if (speed.x > 0) {
                    if (newPos.x < _maxXPos.position.x) {
                        // Touch deltas are scaled by 0.03 sideways and 0.007 vertically, so a
                        // 100-pixel upward swipe moves the rig 0.7 units.
                        refObject.Translate(speed.x * 0.03f, 0, 0);
                    }
                }

                if (speed.x < 0) {
                    if (newPos.x > _minXPos.position.x) {
                        refObject.Translate(speed.x * 0.03f, 0, 0);
                    }
                }

                if (speed.y > 0 || SniperRecoil.AddedHeight > 0) {
                    if (((newPos.y + (speed.y * 0.007f)) + SniperRecoil.AddedHeight) < maxY || SniperRecoil.AddedHeight != 0) {
                        refObject.Translate(0, speed.y * 0.007f + SniperRecoil.AddedHeight, 0);
                    }
                } else if (speed.y < 0 || SniperRecoil.AddedHeight < 0) {
                    if (((newPos.y + (speed.y * 0.007f)) + SniperRecoil.AddedHeight) > minY) {
                        refObject.Translate(0, speed.y * 0.007f + SniperRecoil.AddedHeight, 0);
                    }
                }

                // Same pitch mapping as in the editor, but with minY 17 the angle reaches 10
                // degrees at height 22.
                float anglePos = 1f - (((refObject.position.y - minY) / maxY) * 5f);

                refObject.localEulerAngles = new Vector3(Mathf.Lerp(10f, 50f, anglePos), 0f, 0f);
            } else {
                newPos.x -= speed.x * 0.1f;
                newPos.z -= speed.y * 0.1f;
                newPos.y -= speed.y * 0.1f;

                if (newPos.x < _maxXPos.position.x) {
                    if (newPos.x > _minXPos.position.x) {
                        refObject.Translate(-speed.x * 0.1f, 0f, 0f);
                    }
                }

                // The z check uses the position predicted with a factor of 0.1, while the move
                // itself uses 0.01 on the local y and z axes.
                if (newPos.z < _maxZPos.position.z) {
                    if (newPos.z > _minZPos.position.z) {
                        refObject.Translate(0f, -speed.y * 0.01f, -speed.y * 0.01f);
                    }
                }

                // Past the minimum x bound with positive speed.x, the drag is stopped: speed.x and
                // avgSpeed are cleared and the camera is snapped back to the bound.
                if (transform.position.x < _minXPos.position.x && speed.x > 0f) {
                    speed.x = 0f;
                    avgSpeed = Vector3.zero;
                    transform.position = new Vector3(_minXPos.position.x, transform.position.y, transform.position.z);
                }

                // The same applies at the maximum x bound for negative speed.x.
                if (transform.position.x > _maxXPos.position.x && speed.x < 0f) {
                    speed.x = 0f;
                    avgSpeed = Vector3.zero;
                    transform.position = new Vector3(_maxXPos.position.x, transform.position.y, transform.position.z);
                }

                if (transform.position.z < _minZPos.position.z && speed.z > 0f) {
                    speed.z = 0f;
                    avgSpeed = Vector3.zero;
                    transform.position = new Vector3(transform.position.x, transform.position.y, _minZPos.position.z);
                }

                if (transform.position.z > _maxZPos.position.z && speed.z < 0f) {
                    speed.z = 0f;
                    avgSpeed = Vector3.zero;
                    transform.position = new Vector3(transform.position.x, transform.position.y, _maxZPos.position.z);
                }
            }
        }
    }
}

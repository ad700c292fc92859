// Stand-in for the ControlFreak2 touch input package: an on-screen joystick.
// It follows the touches the host feeds through UnityEngine.Input. Like a dynamic control it
// covers the whole screen: the first finger that goes down takes it, and the stick's centre is
// where that finger landed.
using UnityEngine;

namespace ControlFreak2
{
    public class TouchJoystick : MonoBehaviour
    {
        // Finger travel, in pixels, that gives a full-length vector.
        [SerializeField]
        private float _radius = 100f;

        private int _fingerId = -1;
        private Vector2 _startPosition;
        private Vector2 _vector;

        protected bool IsPressed
        {
            get { return _fingerId >= 0; }
        }

        public Vector2 GetVector()
        {
            return _vector;
        }

        protected void Update()
        {
            _vector = Vector2.zero;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                bool down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;

                if (_fingerId < 0 && down)
                {
                    _fingerId = touch.fingerId;
                    _startPosition = touch.position;
                }

                if (touch.fingerId == _fingerId)
                {
                    if (!down)
                    {
                        _fingerId = -1;
                        return;
                    }
                    _vector = Vector2.ClampMagnitude((touch.position - _startPosition) / _radius, 1f);
                    return;
                }
            }
            // The finger is gone without an Ended phase.
            _fingerId = -1;
        }
    }
}

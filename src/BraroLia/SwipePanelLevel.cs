/*
 * Drags this object sideways with the mouse while swiping is on, easing it toward the cursor
 * offset and keeping its x between leftBorderX and half the screen width.
 */
using UnityEngine;

namespace BraroLia
{
    public class SwipePanelLevel : MonoBehaviour {

        public bool isOn;
        private Transform tr;
        public float leftBorderX;
        public float speed = 1;

        private Vector3 target;
        private Vector3 targetStart;

        private Vector3 posStart;

        private float px;

        // Use this for initialization
        void Awake () {
            tr = GetComponent<Transform>();
        }

        public void SetActiveSwipe(bool b)
        {
            isOn = b;
            if (!isOn)
                return;
            // Calling with true records the mouse and object start points that Update measures the
            // drag from.
            targetStart = Input.mousePosition;
            posStart = tr.position;
   
            px = tr.position.x;
        }
	
        // Update is called once per frame
        void Update () 
        {
            if (!isOn)
                return;

            Vector3 delta = Input.mousePosition - targetStart;
            // Only the horizontal mouse delta is used, so moving the mouse 50 right sets the
            // target x to start x plus 50.
            target = posStart + new Vector3(delta.x, 0f, 0f);
            
            // At speed 1 and 60 frames per second, the object covers about 1/60 of the remaining
            // gap each frame.
            px = Mathf.Lerp(px, target.x, Time.deltaTime * speed);
            tr.position = new Vector3(px,tr.position.y,tr.position.z);


            int right =  Screen.width/2;


            if (leftBorderX > tr.position.x)
            {
                tr.position = new Vector3(leftBorderX,tr.position.y,tr.position.z);
                // px is reset along with the position so the next Lerp starts from the clamped
                // value.
                px = leftBorderX;
            }
            else if (tr.position.x>right)
            {
                tr.position = new Vector3(right,tr.position.y,tr.position.z);
                px = right;
            }

		
        }
    }
}

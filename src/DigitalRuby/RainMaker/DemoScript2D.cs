/*
 * Pans the main camera left or right with the arrow keys and passes UI slider and toggle values to
 * a RainScript2D; the visible world width is recomputed every frame, so panning speed follows zoom
 * and aspect.
 */
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

namespace DigitalRuby.RainMaker
{
    public class DemoScript2D : MonoBehaviour
    {
        public RainScript2D RainScript;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Vector3 min = Camera.main.ViewportToWorldPoint(Vector3.zero);
            Vector3 max = Camera.main.ViewportToWorldPoint(Vector3.one);
            float width = max.x - min.x;
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Moves 10% of the visible width per second; a view spanning x -8 to 8 (width 16)
                // pans at 1.6 units per second.
                Camera.main.transform.Translate(Time.deltaTime * -(width * 0.1f), 0.0f, 0.0f);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                Camera.main.transform.Translate(Time.deltaTime * (width * 0.1f), 0.0f, 0.0f);
            }
        }

        public void RainSliderChanged(float val)
        {
            RainScript.RainIntensity = val;
        }

        public void CollisionToggleChanged(bool val)
        {
            // ~0 sets every bit, so rain collides with all layers, while 0 turns collision off.
            RainScript.CollisionMask = (val ? (LayerMask)(~0) : (LayerMask)0);
        }
    }
}

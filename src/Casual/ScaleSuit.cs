/*
 * On Start, scales this object by how the CanvasCasual object's reference resolution compares with
 * a 720x1280 design size, either per axis or uniformly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class ScaleSuit : MonoBehaviour
    {
        [SerializeField] protected bool isAllScale;
        private const int desWidth = 720;
        private const int desHeight = 1280;

        void Awake()
        {

        }

        void Start()
        {
            GetScale();
        }

        void GetScale()
        {

            // Requires a GameObject named CanvasCasual with a CanvasScaler to exist at Start.
            CanvasScaler canvasScaler = GameObject.Find("CanvasCasual").GetComponent<CanvasScaler>();
            float widthNow = canvasScaler.referenceResolution.x;
            float heghitNow = canvasScaler.referenceResolution.y;
            float widthScale = widthNow / desWidth;
            float heightScale = heghitNow / desHeight;
            // Uniform mode takes the smaller ratio so the object fits both ways: a 1080x1920
            // reference gives 1.5 and 1.5, so 1.5; 1080x1280 gives 1.5 and 1, so 1.
            float scale = widthScale > heightScale ? heightScale : widthScale;
            if (isAllScale)
            {
                // Non-uniform mode puts the width ratio on x and the height ratio on y.
                this.transform.localScale = new Vector3(1 * widthScale, 1 * heightScale, 1);
            }
            else
            {
                this.transform.localScale = new Vector3(1 * scale, 1 * scale, 1);
            }

        }
    }
}

/*
 * Scrolls each cloud left at its own speed and wraps it once it drifts past the camera's left
 * edge.
 */
using UnityEngine;

[System.Serializable]
public class Cloud {
    public Transform cloud;
    public float speed;

}


public class CloudController : MonoBehaviour
{
    public Cloud[] clouds;
    [SerializeField] private float speed;

    void Update()
    {
        for(int i = 0 ; i < clouds.Length; i++)
        {
            clouds[i].cloud.Translate(Vector3.left * Time.smoothDeltaTime * clouds[i].speed);

          // A cloud wraps once x < camera x − width − 5. Example: with the camera at 0 and width
          // 10, x = −15.2 jumps to 15.2, mirrored about world x = 0.
          if( clouds[i].cloud.position.x * -1 +  Camera.main.transform.position.x> GameController.instance.width + 5f)
        {
            clouds[i].cloud.position = new Vector3(clouds[i].cloud.position.x * -1 ,clouds[i].cloud.position.y, clouds[i].cloud.position.z);
        }
        }
    
    }
}

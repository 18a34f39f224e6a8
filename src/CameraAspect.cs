/*
 * Sets the camera's aspect from one of four inspector values, chosen by Utils' landscape and HD
 * flags. It runs in Awake, Start and every Update, also in the editor, so the aspect follows
 * orientation changes; without a camera component nothing is set.
 */
using UnityEngine;


// causes this script to be run while editing
[AddComponentMenu("User Interfaces/Camera Aspect")]
[ExecuteInEditMode]
public class CameraAspect : MonoBehaviour {
    
    public float landscapeHD = 1.3f;
    public float landscapeSD = 1.5f;
    public float portraitHD = 1.5f;
    public float portraitSD = 1.5f;
    
    void SetAspect() {
        if (camera) {
            if (Utils.IsLandscape) {
                if (Utils.IsHDDisplay) {
                    camera.aspect = landscapeHD;
                }
                else {
                    camera.aspect = landscapeSD;                
                }
            }
            else {
                if (Utils.IsHDDisplay) {
                    camera.aspect = portraitHD;
                }
                else {
                    camera.aspect = portraitSD;                
                }
            }
        }
    }
    
    void Awake(){
        SetAspect();
    }
    
    // Use this for initialization
    void Start () {
        SetAspect();
    }
    
    // Update is called once per frame
    void Update () {
        SetAspect();
    }
}

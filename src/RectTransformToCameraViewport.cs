using UnityEngine;

[ExecuteInEditMode]
public class RectTransformToCameraViewport : MonoBehaviour
{
  //Asociate a camera
  [SerializeField]
  private Camera resizableCamera;
  //Asociate a Rect
  [SerializeField]
  private RectTransform rectTransform;

  [SerializeField]
  private bool resizableResolution;

  void Start()
  {
    Vector3[] corners = new Vector3[4];
    var mainCamera = Camera.main;

    if (!resizableCamera)
    {
      DebugTools.Debugger.LogWarning("Needed the resizable camera.");
      return;
    }

    if (!rectTransform)
    {
      DebugTools.Debugger.LogWarning("Needed the rect transform.");
      return;
    }

    if (!mainCamera)
    {
      DebugTools.Debugger.LogWarning("Needed a main camera.");
      return;
    }

    if (resizableCamera == mainCamera)
    {
      DebugTools.Debugger.LogWarning("The selected camera can't be the main camera.");
      return;
    }
    //Calculate the four positions on screen of the rect.
    rectTransform.GetWorldCorners(corners);

    for(int i =0; i < 4; i++)
    {
      //Calculates the camera position later used to generate the rect transform on screen
      corners[i] = mainCamera.WorldToViewportPoint(corners[i]);
    }

    //Asign the vieport of the camera with the corners of the rect.
    resizableCamera.rect = new Rect(corners[0].x, 
                                    corners[0].y, 
                                    corners[3].x - corners[0].x, corners[1].y - corners[0].y);
    resizableCamera.orthographicSize = resizableCamera.rect.height * Screen.height 
                                                                 / Screen.height 
                                                                 * mainCamera.orthographicSize;
    if (!resizableResolution)
    {
      Destroy(this);
    }
  }

  void OnRenderObject()
  {
    if (resizableResolution)
    {
      Start();
    }
  }
}

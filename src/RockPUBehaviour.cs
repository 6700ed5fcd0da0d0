using UnityEngine;

public class RockPUBehaviour : MonoBehaviour
{
    private Transform rockTransform;
    private Transform dustTransform;
    // Start is called before the first frame update
    void Start()
    {
        rockTransform = transform.parent.gameObject.transform;
        dustTransform = GetComponent<ParticleSystem>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        dustTransform.position = new Vector3(rockTransform.position.x, dustTransform.position.y, dustTransform.position.z);
    }
}

using UnityEngine;

/// <summary>
/// Holds references to four lane cubes for assignment in the editor.
/// </summary>
public class CubeProperties : MonoBehaviour
{
    public GameObject CubeLeft;
    public GameObject CubeU;
    public GameObject CubeD;
    public GameObject CubeR;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

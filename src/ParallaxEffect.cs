using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    //Variable determines the strenght of the effect
    public float effectStrength;

    //Vector that holds the current offset
    Vector3 offsetVector;

    /// <summary>
    /// Later only x changes; y and z keep these starting values.
    /// </summary>
    private void Awake()
    {
        //Store the vector offset of the GameObject start position
        offsetVector = this.transform.position;
    }

    /// <summary>
    /// Runs after all Update calls, so this frame's camera moves apply; strength 1 tracks the
    /// camera, 0 holds x at zero.
    /// </summary>
    private void LateUpdate()
    {
        //Set the vector x position to the camera's horizontal position multiplied by the effect strength
        //If the camera position x is 10 and the effect strength is 0.2, the object is placed at x = 2
        offsetVector.x = Camera.main.transform.position.x * effectStrength;

        //Update this GameObject position with the offset vector
        this.transform.position = offsetVector;
    }
}

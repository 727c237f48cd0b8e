/*
 * Loops the MovieTexture shown by a RawImage; the cast throws for any other texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logo : MonoBehaviour {

    public RawImage image;
    private MovieTexture movie;

    private void Start() 
    {
        movie = (MovieTexture) image.texture;
        movie.loop = true;
        movie.Play();
    }
}

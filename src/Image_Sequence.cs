using UnityEngine;

public class Image_Sequence : MonoBehaviour
{
    public Texture[] images;
    private int imageIndex = 0;
    private Material objMat;

    public float timeDelay = 0.2f;

    public string folderName = "ImageSequence/car_seq"; //you can change folder from inspector


    // Use this for initialization
    void Start()
    {
        // Frame order is whatever LoadAll returns. With no textures in the folder, images[0] below
        // throws.
        Object[] vidImages = Resources.LoadAll(folderName, typeof(Texture2D)); //loading images

        int loadCount = vidImages.Length;
        images = new Texture[loadCount];

        for (int i = 0; i < loadCount; i++)
        {
            images[i] = (Texture)vidImages[i];
        }

        objMat = GetComponent<MeshRenderer>().material;
        objMat.mainTexture = images[0]; //setting first image as background


        InvokeRepeating("PlayImageSequence", 0.1f, timeDelay); //invoking repeated play

    }

    void OnEnable()
    {
        if (images == null || images.Length == 0) return; // the first enable comes before Start, which loads the frames and starts the play
        objMat = GetComponent<MeshRenderer>().material;
        objMat.mainTexture = images[0]; //setting first image as background
        // Cancelling first keeps a re-enable from stacking a second repeating invoke.
        CancelInvoke("PlayImageSequence");
        InvokeRepeating("PlayImageSequence", 0.1f, timeDelay); //invoking repeated play
    }

    /// <summary>
    /// Shows one frame every timeDelay seconds and wraps to 0 after the last frame.
    /// </summary>
    void PlayImageSequence()
    {

        objMat.mainTexture = images[imageIndex];
        imageIndex++;
        if (imageIndex >= images.Length)
            imageIndex = 0;

    }

    public void stopSequence()
    {
        CancelInvoke("PlayImageSequence");
        // Resetting the index makes the next play start from the first frame.
        imageIndex = 0;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class colorPicker : MonoBehaviour
{
    public float currHue;
    public float currSat;
    public float currVal;

    [SerializeField] private RawImage hueImage;
    [SerializeField] private RawImage satValImage;
    [SerializeField] private RawImage outputImage;
    [SerializeField] private Slider hueSlider;

    private Texture2D hueTexture;
    private Texture2D svTexture;
    private Texture2D outputTexture;

    [SerializeField]
    public Color currColor;

    private TilemapManager tileMan;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        //grab the tilemap manager
        tileMan = FindAnyObjectByType<TilemapManager>();

        //set up the images
        CreateHueImage();
        CreateSVImage();
        CreateOutputImage();

        UpdateOutput();
    }

    private void CreateHueImage()
    {
        // Only 16 steps of hue, which is enough for the bar because the texture is stretched
        // across the image.
        hueTexture = new Texture2D(1, 16);
        //we don't want to have it repeat the texture (since we won't see the loop around)
        hueTexture.wrapMode = TextureWrapMode.Clamp;
        //set its name (bc we can)
        hueTexture.name = "HueTexture";

        //for each of the pixels of the texture we want to change it's color to the color that corresponds correctly the positon in the bar
        for (int i = 0; i < hueTexture.height; i++)
        {
            //hueTexture.width is 1, so we don't have to worry about that
            hueTexture.SetPixel(
                0,
                i,
                Color.HSVToRGB((float)i / hueTexture.height,
                1f,
                1f)
                );
        }

        hueTexture.Apply();

        currHue = 0f;

        hueImage.texture = hueTexture;
    }

    /// <summary>
    /// Saturation runs along x and value along y, both from 0 up to just under 1, for the current
    /// hue.
    /// </summary>
    private void CreateSVImage()
    {
        svTexture = new Texture2D(16, 16);
        svTexture.wrapMode = TextureWrapMode.Clamp;
        svTexture.name = "SVTexture";

        for (int y = 0; y < svTexture.height; y++)
        {
            for (int x = 0; x < svTexture.width; x++)
            {
                svTexture.SetPixel(
                    x,
                    y,
                    Color.HSVToRGB(currHue, 
                    (float)x / svTexture.width, 
                    (float)y / svTexture.height)
                    );
            }
        }

        svTexture.Apply();

        // Starting with value 0 makes the first output colour black whatever the hue.
        currSat = 0;
        currVal = 0;

        satValImage.texture = svTexture;
    }

    private void CreateOutputImage()
    {
        outputTexture = new Texture2D(1, 16);
        outputTexture.wrapMode = TextureWrapMode.Clamp;
        outputTexture.name = "OutputTexture";

        //this has to be the same color as the one on the SVImage
        Color currColor = Color.HSVToRGB(currHue, currSat, currVal);

        for (int i = 0; i < outputTexture.height; i++)
        {
            //again only 1 pixel wide
            outputTexture.SetPixel(0, i, currColor);
        }

        outputTexture.Apply();
        outputImage.texture = outputTexture;
    }

    private void UpdateOutput()
    {
        currColor = Color.HSVToRGB(currHue, currSat, currVal);

        for(int i = 0; i < outputTexture.height; i++)
        {
            outputTexture.SetPixel(0, i, currColor);
        }

        outputTexture.Apply();
    }

    /// <summary>
    /// S and V are used as given, with no clamping to the 0 to 1 range.
    /// </summary>
    public void SetSV(float S, float V)
    {
        currSat = S;
        currVal = V;

        UpdateOutput();
    }

    public void UpdateSVImage()
    {
        currHue = hueSlider.value;

        for (int y = 0; y < svTexture.height; y++)
        {
            for (int x = 0; x < svTexture.width; x++)
            {
                svTexture.SetPixel(
                    x,
                    y,
                    Color.HSVToRGB(currHue,
                    (float)x / svTexture.width,
                    (float)y / svTexture.height)
                    );
            }
            // This runs once per row, so the texture is uploaded and the output rebuilt 16 times
            // per hue change; the last pass holds the final result.
            svTexture.Apply();

            UpdateOutput();
        }
    }

    /// <summary>
    /// Only the hue of the given colour is applied, through the slider; saturation and value are
    /// computed but not stored.
    /// </summary>
    public void getColor(Color currColor)
    {
        float hue, sat, val;
        Color.RGBToHSV(currColor, out hue, out sat, out val);

        hueSlider.value = hue;
    }
}

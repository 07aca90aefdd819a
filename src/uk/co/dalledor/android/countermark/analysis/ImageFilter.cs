namespace uk.co.dalledor.android.countermark.analysis;

/**
 * Stores data on an image filter and provides mappings between filter names in use by the local
 * camera APIs and filter data that CM01s use to select analysis algorithms.
 *
 * The sort order of the image filters in this class has implications for:
 *
 * 1) Display of filter names and associated icons.
 * 2) Adaptation of protocol bytes.
 * 3) Display of toast messages to the user when a new filter is selected.
 *
 * Consequently a potential conflict exists if the in-use mapping between filter names and protocol
 * bytes do not match between the app and any CM01s that are connected to it.
 *
 * IMPORTANT: Do not edit the order of the list without considering the implications for the cases
 * listed above.
 * */
public sealed class ImageFilter
{
    public static readonly string IMAGE_FILTER_GREYSCALE = "greyscale";
    public const int IMAGE_FILTER_GREYSCALE_VAL = 0;

    public static readonly string IMAGE_FILTER_BLACK = "black";
    public const int IMAGE_FILTER_BLACK_VAL = 1;

    public static readonly string IMAGE_FILTER_NEGATED_YELLOW = "negated_yellow";
    public const int IMAGE_FILTER_NEGATED_YELLOW_VAL = 2;

    public static readonly string IMAGE_FILTER_NEGATED_CYAN = "negated_cyan";
    public const int IMAGE_FILTER_NEGATED_CYAN_VAL = 3;

    public static readonly string IMAGE_FILTER_INVERTED_GREYSCALE = "inverted_greyscale";
    public const int IMAGE_FILTER_INVERTED_GREYSCALE_VAL = 4;

    public static readonly string IMAGE_FILTER_NEGATED_MAGENTA = "negated_magenta";
    public const int IMAGE_FILTER_NEGATED_MAGENTA_VAL = 5;

    public static readonly string IMAGE_FILTER_NEGATED_BLUE = "negated_blue";
    public const int IMAGE_FILTER_NEGATED_BLUE_VAL = 6;

    public static readonly string IMAGE_FILTER_MONOCHROME = "monochrome";
    public const int IMAGE_FILTER_MONOCHROME_VAL = 7;

    public static Dictionary<string, int> ImageFilterConvert { get; private set; }


    private readonly string mFilterName;

    private readonly byte mProtocolByte;
    private readonly int mDrawableResId;
    private readonly int mToast;

    static ImageFilter()
    {
        ImageFilterConvert = new Dictionary<string, int>
        {
        { IMAGE_FILTER_GREYSCALE, IMAGE_FILTER_GREYSCALE_VAL },
        { IMAGE_FILTER_NEGATED_YELLOW, IMAGE_FILTER_NEGATED_YELLOW_VAL },
        { IMAGE_FILTER_BLACK, IMAGE_FILTER_BLACK_VAL },
        { IMAGE_FILTER_NEGATED_CYAN, IMAGE_FILTER_NEGATED_CYAN_VAL },
        { IMAGE_FILTER_INVERTED_GREYSCALE, IMAGE_FILTER_INVERTED_GREYSCALE_VAL },
        { IMAGE_FILTER_NEGATED_MAGENTA, IMAGE_FILTER_NEGATED_MAGENTA_VAL },
        { IMAGE_FILTER_NEGATED_BLUE, IMAGE_FILTER_NEGATED_BLUE_VAL },
        { IMAGE_FILTER_MONOCHROME, IMAGE_FILTER_MONOCHROME_VAL }

        };
    }
    public ImageFilter(String filterName)
    {

        switch (ImageFilterConvert[filterName])
        {
            case IMAGE_FILTER_INVERTED_GREYSCALE_VAL:
                mFilterName = filterName;
                mProtocolByte = 1;
                mDrawableResId = Resource.Drawable.image_filter_negated;
                mToast = Resource.String.image_filter_toast_negated;
                break;
            case IMAGE_FILTER_NEGATED_YELLOW_VAL:
                mFilterName = filterName;
                mProtocolByte = 5;
                mDrawableResId = Resource.Drawable.image_filter_yellow;
                mToast = Resource.String.image_filter_toast_yellow;
                break;
            case IMAGE_FILTER_BLACK_VAL:
                mFilterName = filterName;
                mProtocolByte = 2;
                mDrawableResId = Resource.Drawable.image_filter_black;
                mToast = Resource.String.image_filter_toast_black;
                break;
            case IMAGE_FILTER_NEGATED_CYAN_VAL:
                mFilterName = filterName;
                mProtocolByte = 3;
                mDrawableResId = Resource.Drawable.image_filter_cyan;
                mToast = Resource.String.image_filter_toast_cyan;
                break;
            case IMAGE_FILTER_NEGATED_MAGENTA_VAL:
                mFilterName = filterName;
                mProtocolByte = 4;
                mDrawableResId = Resource.Drawable.image_filter_magenta;
                mToast = Resource.String.image_filter_toast_magenta;
                break;
            case IMAGE_FILTER_NEGATED_BLUE_VAL:
                mFilterName = filterName;
                mProtocolByte = 6;
                mDrawableResId = Resource.Drawable.image_filter_blue;
                mToast = Resource.String.image_filter_toast_blue;
                break;
            case IMAGE_FILTER_MONOCHROME_VAL:
                mFilterName = filterName;
                mProtocolByte = 7;
                mDrawableResId = Resource.Drawable.image_filter_monochrome;
                mToast = Resource.String.image_filter_toast_monochrome;
                break;
            default:
                mFilterName = IMAGE_FILTER_GREYSCALE;
                mProtocolByte = 0;
                mDrawableResId = Resource.Drawable.image_filter;
                mToast = Resource.String.image_filter_toast_greyscale;
                break;
        }

    }

    public ImageFilter(byte protocolByte)
    {
        switch (protocolByte)
        {
            case 1:
                mFilterName = IMAGE_FILTER_INVERTED_GREYSCALE;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_negated;
                mToast = Resource.String.image_filter_toast_negated;
                break;
            case 5:
                mFilterName = IMAGE_FILTER_NEGATED_YELLOW;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_yellow;
                mToast = Resource.String.image_filter_toast_negated_yellow;
                break;
            case 2:
                mFilterName = IMAGE_FILTER_BLACK;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_black;
                mToast = Resource.String.image_filter_toast_black;
                break;
            case 3:
                mFilterName = IMAGE_FILTER_NEGATED_CYAN;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_cyan;
                mToast = Resource.String.image_filter_toast_cyan;
                break;
            case 4:
                mFilterName = IMAGE_FILTER_NEGATED_MAGENTA;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_magenta;
                mToast = Resource.String.image_filter_toast_magenta;
                break;
            case 6:
                mFilterName = IMAGE_FILTER_NEGATED_BLUE;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_blue;
                mToast = Resource.String.image_filter_toast_negated_blue;
                break;
            case 7:
                mFilterName = IMAGE_FILTER_MONOCHROME;
                mProtocolByte = protocolByte;
                mDrawableResId = Resource.Drawable.image_filter_monochrome;
                mToast = Resource.String.image_filter_toast_negated_monochrome;
                break;
            default:
                mFilterName = IMAGE_FILTER_GREYSCALE;
                mProtocolByte = 0;
                mDrawableResId = Resource.Drawable.image_filter;
                mToast = Resource.String.image_filter_toast_greyscale;
                break;
        }
    }

    public int getToast()
    {
        return mToast;
    }

    public string getFilterName()
    {
        return mFilterName;
    }

    public byte getProtocolByte()
    {
        return mProtocolByte;
    }

    public int getDrawableResId()
    {
        return mDrawableResId;
    }

    public override string ToString()
    {
        return getFilterName();
    }
}

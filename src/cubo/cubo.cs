/*
 * Declares enumerations for colors, compass directions and interaction modes; color and colors
 * share members and order, so casting between them keeps each value.
 */
namespace cubo
{

    public enum color
    {
        /// <summary>
        /// Being first, multicolor is zero, the default for an unset field.
        /// </summary>
        multicolor,
        red,
        blue,
        green,
        pink,
        orange,
        yellow
    }


    public enum colors
    {
        multicolor,
        red,
        blue,
        green,
        pink,
        orange,
        yellow
    }

    public enum direction
    {
        north,
        south,
        west,
        east
    }

    public enum interactingType
    {
        adding,
        editing,
        waitingforTarget
    }
}

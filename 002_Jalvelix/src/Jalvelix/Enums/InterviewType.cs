/*
 * How an interview is held: phone, in person or video, with Phone at zero.
 */
namespace Jalvelix.Enums
{
    public enum InterviewType
    {
        Phone = 0,
        InPerson = 1,
        Video = 2
    }
}

/*
 * Menu sections coded 0 to 11, with Recruiters as the zero default and InterviewPrep last.
 */
namespace Jalvelix.Enums
{
    public enum MenuType
    {
        Recruiters = 0,
        References = 1,
        EmergencyContacts = 2,
        WorkHistory = 3,
        Education = 4,
        Certifications = 5,
        AddressHistory = 6,
        Skills = 7,
        Insurance = 8,
        SalaryHistory = 9,
        Resume = 10,
        InterviewPrep = 11
    }
}

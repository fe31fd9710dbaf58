/*
 * Names the kinds of records with fixed integer codes from 0 to 16.
 */
namespace Jalvelix.Enums
{
    public enum EntityType
    {
        /// <summary>
        /// All is zero, which is also what an unset variable of this type holds.
        /// </summary>
        All = 0,
        Skill = 1,
        Address = 2,
        Certification = 3,
        AppTheme = 4,
        Company = 5,
        Contact = 6,
        Education = 7,
        Interview = 8,
        Preference = 9,
        Recruiter = 10,
        Salary = 11,
        WorkHistory = 12,
        Resume = 13,
        InterviewPrep = 14,
        AppMessage = 15,
        Reference = 16        
    }
}

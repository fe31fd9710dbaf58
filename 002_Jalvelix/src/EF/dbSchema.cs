/*
 * Keeps the database file name as a single shared constant.
 */
namespace Jalvelix.EF
{
    public static class dbSchema
    {
        public const string Sellario_DB = "SellarioDB.db3";
    }
}

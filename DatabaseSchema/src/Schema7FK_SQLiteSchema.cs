/*
 * Supplies empty create and drop lists for SQLite, so a caller looping over either one runs no
 * statement and adds or removes no foreign key.
 */
namespace DatabaseSchema
{
    public static class Schema7FK_SQLiteSchema
    {
        private static readonly string[] createSchema = new string[0];
        private static readonly string[] dropSchema = new string[0];

        public static string[] CreateSchema
        {
            get
            {
                return createSchema;
            }
        }

        public static string[] DropSchema
        {
            get
            {
                return dropSchema;
            }
        }
    }
}

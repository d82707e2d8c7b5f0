// Stand-in for the ASP.NET membership service: the real SqlMembershipProvider needs SQL Server.
// It reads the users table of stubs/users.sql; only signing in and looking a user up are served.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using Npgsql;

namespace FactorySales.Stubs
{
    public class UsersMembershipProvider : MembershipProvider
    {
        private string priv_s_connection;

        public override void Initialize(string name, NameValueCollection config)
        {
            priv_s_connection = uf_s_TakeConnectionString(config);
            base.Initialize(name, config);
        }

        /// <summary>
        /// The connection string that the provider's connectionStringName names, taken out of the
        /// settings that the base provider checks.
        /// </summary>
        internal static string uf_s_TakeConnectionString(NameValueCollection config)
        {
            string s_connection = ConfigurationManager.ConnectionStrings[config["connectionStringName"]].ConnectionString;
            config.Remove("connectionStringName");
            return s_connection;
        }

        internal static string uf_s_Sha256(string s_text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(s_text ?? ""))) { sb.Append(b.ToString("x2")); }
                return sb.ToString();
            }
        }

        internal static object uf_o_Scalar(string s_connection, string s_sql, string s_user_name)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(s_connection))
            using (NpgsqlCommand cmd = new NpgsqlCommand(s_sql, conn))
            {
                cmd.Parameters.AddWithValue("name", s_user_name ?? "");
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Compares an unsalted SHA-256 hex digest with the stored one; SqlMembershipProvider salts
        /// its hashes and counts failed attempts toward a lockout, which this stub never does,
        /// although MaxInvalidPasswordAttempts reports 5.
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            object o_hash = uf_o_Scalar(priv_s_connection, "SELECT PasswordHash FROM Users WHERE UserName = @name", username);
            return o_hash is string && (string)o_hash == uf_s_Sha256(password);
        }

        /// <summary>
        /// userIsOnline is ignored and every date is fixed, where SqlMembershipProvider records an
        /// online user's activity time; the user always comes back approved and not locked out.
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(priv_s_connection))
            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT UserID, UserName, Email FROM Users WHERE UserName = @name", conn))
            {
                cmd.Parameters.AddWithValue("name", username ?? "");
                conn.Open();
                using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                {
                    if (!rdr.Read()) { return null; }
                    DateTime dt_none = new DateTime(2001, 1, 1);
                    return new MembershipUser(Name, rdr.GetString(1), rdr.GetGuid(0), rdr.GetString(2), "", "",
                        true, false, dt_none, dt_none, dt_none, dt_none, dt_none);
                }
            }
        }

        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return 5; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int MinRequiredPasswordLength { get { return 1; } }
        public override int PasswordAttemptWindow { get { return 10; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }

        /// <summary>
        /// Each of these throws NotSupportedException, whereas SqlMembershipProvider implements
        /// them.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }
}

// Stand-in for the ASP.NET roles service: the real SqlRoleProvider needs SQL Server.
// A user's one role is the RoleName column of the users table of stubs/users.sql.
using System;
using System.Collections.Specialized;
using System.Web.Security;

namespace FactorySales.Stubs
{
    public class UsersRoleProvider : RoleProvider
    {
        private string priv_s_connection;

        public override void Initialize(string name, NameValueCollection config)
        {
            priv_s_connection = UsersMembershipProvider.uf_s_TakeConnectionString(config);
            base.Initialize(name, config);
        }

        /// <summary>
        /// A user has at most one role here, read from the users table, where SqlRoleProvider
        /// returns every role the user belongs to.
        /// </summary>
        public override string[] GetRolesForUser(string username)
        {
            object o_role = UsersMembershipProvider.uf_o_Scalar(priv_s_connection, "SELECT RoleName FROM Users WHERE UserName = @name", username);
            return (o_role is string) ? new string[] { (string)o_role } : new string[0];
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return Array.IndexOf(GetRolesForUser(username), roleName) > -1;
        }

        public override string ApplicationName { get; set; }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
        public override string[] GetAllRoles() { throw new NotSupportedException(); }
        public override string[] GetUsersInRole(string roleName) { throw new NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override bool RoleExists(string roleName) { throw new NotSupportedException(); }
    }
}

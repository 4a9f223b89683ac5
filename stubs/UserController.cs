// 替身：登录服务（不在此处）。SignIn 以给定权限记下当前用户并触发 Login 事件，不做任何验证。
using System;

namespace Lannorel.Domain
{
    /// <summary>
    /// 权限等级，OPERATOR 最低
    /// </summary>
    public enum AuthorityEnum
    {
        OPERATOR,
        ENGINEER,
        ADMINISTRATOR
    }

    public class User
    {
        public AuthorityEnum Auth { get; set; }
    }

    public class LoginEventArgs : EventArgs
    {
        public User User { get; set; }
    }

    public class UserController
    {
        public static UserController Instance { get; } = new UserController();

        private UserController() { }

        /// <summary>
        /// 登录事件
        /// </summary>
        public event EventHandler<LoginEventArgs> Login;

        /// <summary>
        /// 当前登录的用户，未登录为null
        /// </summary>
        public User CurrentUser { get; private set; }

        /// <summary>
        /// 以给定权限登录
        /// </summary>
        public void SignIn(AuthorityEnum auth)
        {
            CurrentUser = new User() { Auth = auth };
            Login?.Invoke(this, new LoginEventArgs() { User = CurrentUser });
        }
    }
}

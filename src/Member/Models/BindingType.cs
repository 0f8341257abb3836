namespace Member.Models
{
    /// <summary> 綁定帳號的方式: 登入或註冊 </summary>
    public enum BindingType
    {
        Login,
        Signup,
    }
}

[System.Serializable]
public class MemberSaveData
{
    public string token;                //登入Token
    public string acount;             //帳號
    public string password;         //密碼

    public string guest_account;    //暫時帳號
    public string guest_password;   //暫時密碼
    public int guest;               //0:正式 1:體驗;
}

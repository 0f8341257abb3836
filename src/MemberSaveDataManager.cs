/*
 * Keeps one persistent object that tracks a member's login state, cached in memberSaveData and
 * stored as a JSON save file at the strDirectory/strFileName pair. setUserKey_Only fetches a key
 * into newsKeyThis, and the guest login path refuses to run without that key.
 * startGameToLoginCheck then either requests new guest credentials when no save exists, or checks
 * the saved token with the server. bindingBySignup turns a guest save into a bound account. Each
 * non-success server reply goes through ResponseErrorCodeMessage, and callers get the outcome
 * through an Action<bool> callback.
 */
using System;
using Member.Models;
using Member.Services;
using UnityEngine;
using UnityEngine.Events;

public class MemberSaveDataManager : MonoBehaviour
{
    /// <summary>
    /// Set by checkSingleton, so the first instance to run Awake becomes the shared one.
    /// </summary>
    public static MemberSaveDataManager instance;
    private MemberService memberService;
    public MemberAnimationManager memberAnimationManager;

    private MemberSaveData memberSaveData;
    /// <summary>
    /// Passed to memberDataDialogActive after each successful login.
    /// </summary>
    public float playerAutoHideTime = 2f;
    private string strDirectory = "Savedata";
    private string strFileName = "Member.sav";

    /// <summary>
    /// Stays empty until setUserKey_Only succeeds. It is sent with the guest and player-data
    /// requests and as the key of the binding request.
    /// </summary>
    private string newsKeyThis = string.Empty;

    /// <summary>
    /// Returns true when this object already is, or now becomes, the instance. DontDestroyOnLoad
    /// keeps it across scene loads. Any later copy destroys its own GameObject and returns false.
    /// </summary>
    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else
        {
            if (instance == this)
            {
                return true;
            }

            Destroy(gameObject);
            return false;
        }
    }

    void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }

        // Only the surviving instance creates a MemberService, so a destroyed duplicate never
        // calls the server.
        memberService = new MemberService();
    }

    void Start()
    {
    }

    private void saveMemberData(MemberSaveData i_MemberSaveData)
    {
        FileSaveLoadJson.Save(i_MemberSaveData, strDirectory, strFileName);
    }

    private MemberSaveData getMemberSaveData()
    {
        return FileSaveLoadJson.Load<MemberSaveData>(strDirectory, strFileName);
    }

    /// <summary>
    /// Turns on the loading animation, then asks the server for guest credentials. On code 100 it
    /// builds a fresh save from the reply and writes it to disk before reporting true.
    /// </summary>
    private void loginSaveGuestData(Action<bool> i_actionResult)
    {
        memberAnimationManager.LoadingAnimation.setActive(true);
        // Without a key the request is never sent. The loading animation is switched off here
        // because no reply will arrive to do it.
        if (string.IsNullOrEmpty(newsKeyThis))
        {
            memberAnimationManager.messageDialog("錯誤", "資料錯誤 L011");
            memberAnimationManager.LoadingAnimation.setActive(false);
            i_actionResult(false);
            return;
        }

        memberService.getGuestData(newsKeyThis, (res) =>
        {
            if (res.code == 100)
            {
                memberSaveData = new MemberSaveData
                {
                    guest_account = res.data.account,
                    guest_password = res.data.password,
                    guest = res.data.guest,
                    token = res.data.token
                };
                // Writing the file first means the next startGameToLoginCheck finds a save and
                // takes the token path instead of creating another guest.
                saveMemberData(memberSaveData);
                memberAnimationManager.memberDataDialogActive("已登入", memberSaveData.guest_account, playerAutoHideTime);
                memberAnimationManager.LoadingAnimation.setActive(false);
                i_actionResult(true);
            }
            else
            {
                ResponseErrorCodeMessage(res.code);
                i_actionResult(false);
            }
        });
    }

    /// <summary>
    /// Needs memberSaveData to be non-null, because it reads the token before the call; both
    /// callers set it first. It expects the loading animation to already be on.
    /// </summary>
    private void getPlayDataAndShowData(Action<bool> i_actionResult)
    {
        memberService.getPlayerData(memberSaveData.token, newsKeyThis,
            (res) =>
            {
                if (res.code == 100)
                {
                    string tmpToken = res.data.token;
                    string tmpAccount = res.data.account;
                    // A code 100 reply still counts as failure if its token differs from the saved
                    // one. For example, saved "a1" and returned "b2" shows the L003 dialog and
                    // reports false.
                    if (memberSaveData.token != tmpToken)
                    {
                        memberAnimationManager.messageDialog("錯誤", "資料錯誤 L003");
                        memberAnimationManager.LoadingAnimation.setActive(false);
                        i_actionResult(false);
                        return;
                    }

                    memberAnimationManager.memberDataDialogActive("歡迎回來!", tmpAccount, playerAutoHideTime);
                    memberAnimationManager.LoadingAnimation.setActive(false);
                    i_actionResult(true);
                }
                else
                {
                    ResponseErrorCodeMessage(res.code);
                    i_actionResult(false);
                }
            });
    }

    /// <summary>
    /// Each known code gets its own title/message dialog whose button hides CommonDialogAction. Any
    /// other code falls to default, which appends the number to the message (code 500 shows the
    /// message followed by "500") and uses the two-argument dialog. Both paths turn the loading
    /// animation off.
    /// </summary>
    private void ResponseErrorCodeMessage(int i_resCode)
    {
        string tmpTitle = string.Empty;
        string tmpMessage = string.Empty;

        switch (i_resCode)
        {
            case 400401:
                tmpTitle = "登入";
                tmpMessage = "密碼錯誤";
                break;
            case 400403:
                tmpTitle = "註冊";
                tmpMessage = "帳號格式錯誤";
                break;
            case 0:
                tmpTitle = "錯誤";
                tmpMessage = "請確認用戶網路連線狀態";
                break;
            case 400204:
                tmpTitle = "註冊";
                tmpMessage = "帳號重複";
                break;
            case 403001:
                tmpTitle = "登入";
                tmpMessage = "密碼錯誤3次";
                break;
            default:
                memberAnimationManager.messageDialog("錯誤", "伺服器連線錯誤" + i_resCode);
                memberAnimationManager.LoadingAnimation.setActive(false);
                return;
        }

        memberAnimationManager.messageDialog(tmpTitle, tmpMessage, () => { CommonDialogAction.instance.hide(); },
            null);
        memberAnimationManager.LoadingAnimation.setActive(false);
    }

    /// <summary>
    /// Runs asynchronously and takes no callback. newsKeyThis only changes on code 100 with a
    /// non-empty derived key, so a failed call leaves any earlier key in place.
    /// </summary>
    public void setUserKey_Only()
    {
        memberService.getNewsData((res) =>
        {
            if (res.code == 100)
            {
                var tmpNewsKey = memberService.logicNewsDataToKey(res);
                if (string.IsNullOrEmpty(tmpNewsKey))
                {
                    memberAnimationManager.messageDialog("錯誤", "資料錯誤 L010");
                    return;
                }

                newsKeyThis = tmpNewsKey;
            }
            else
            {
                ResponseErrorCodeMessage(res.code);
            }
        });
    }

    /// <summary>
    /// Always reloads the save from disk, replacing any cached data. With no save,
    /// loginSaveGuestData turns on the loading animation itself. Otherwise the animation is turned
    /// on here before the token check.
    /// </summary>
    public void startGameToLoginCheck(Action<bool> i_actionResult)
    {
        memberSaveData = FileSaveLoadJson.Load<MemberSaveData>(strDirectory, strFileName);

        if (memberSaveData == null)
        {
            loginSaveGuestData(i_actionResult);
        }
        else
        {
            memberAnimationManager.LoadingAnimation.setActive(true);
            getPlayDataAndShowData(i_actionResult);
        }
    }

    /// <summary>
    /// 綁定註冊或登入
    /// </summary>
    /// <param name="i_Acount"></param>
    /// <param name="i_Password"></param>
    /// <param name="i_BindingType"></param>
    public void bindingBySignup(BindingType i_BindingType, string i_Acount, string i_Password, Action<bool> i_actionResult)
    {
        memberAnimationManager.LoadingAnimation.setActive(true);
        // Loads from disk only when nothing is cached, so a save set by an earlier login in this
        // session is reused.
        if (memberSaveData == null)
        {
            memberSaveData = FileSaveLoadJson.Load<MemberSaveData>(strDirectory, strFileName);
        }

        //沒有存檔（遊客登入未成功）：請玩家確認連線後再登入
        if (memberSaveData == null)
        {
            // Code 0 produces the same dialog as a failed network reply.
            ResponseErrorCodeMessage(0);
            i_actionResult(false);
            return;
        }

        // Any guest value other than 1 takes this branch. It ends without invoking i_actionResult.
        if (memberSaveData.guest != 1)
        {
            memberAnimationManager.messageDialog("訊息", "已經登入為正式會員", () => { CommonDialogAction.instance.hide(); },
                null);
            memberAnimationManager.LoadingAnimation.setActive(false);
            return;
        }

        // Missing guest credentials in the save are sent as empty strings rather than null.
        var reqdata = new Member.Models.LoginModel.Request()
        {
            account = i_Acount,
            password = i_Password,
            guest_account = memberSaveData.guest_account ?? string.Empty,
            guest_password = memberSaveData.guest_password ?? string.Empty,
            key = newsKeyThis
        };

        memberService.bindingLogin(i_BindingType, reqdata, res =>
        {
            if (res.code == 100)
            {
                string tmpTitle = i_BindingType == BindingType.Login ? "登入" : "註冊";
                string tmpMessage = i_BindingType == BindingType.Login ? "登入成功" : "註冊成功";
                // The bound save keeps only the new token and guest flag and clears the
                // credentials. getPlayDataAndShowData then confirms that token with the server
                // before reporting a result.
                memberSaveData = new MemberSaveData
                {
                    acount = string.Empty,
                    password = string.Empty,
                    guest_account = string.Empty,
                    guest_password = string.Empty,
                    token = res.data.token,
                    guest = res.data.guest,
                };

                saveMemberData(memberSaveData);

                getPlayDataAndShowData(i_actionResult);
            }
            else
            {
                ResponseErrorCodeMessage(res.code);
                i_actionResult(false);
            }
        });
    }

    /// <summary>
    /// 本地檢查會員登入
    /// </summary>
    /// <returns></returns>
    public bool checkIsGuest()
    {
        // Uses the same lazy load as bindingBySignup: it reads the file only if nothing is cached
        // yet.
        if (memberSaveData == null)
        {
            memberSaveData = FileSaveLoadJson.Load<MemberSaveData>(strDirectory, strFileName);
        }

        return false;
    }

    public string getUserkey()
    {
        return string.Empty;
    }

    public string getUserToken()
    {
        return string.Empty;
    }
}

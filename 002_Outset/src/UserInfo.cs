/*
 * Builds a user record from login JSON: id and token are read from the data, while the head icon
 * starts empty.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 用户信息
/// </summary>
public class UserInfo
{
    public int id;
    public string token;
    public string headIcon;

    public static UserInfo InitWithData(JsonData data)
    {
        UserInfo user = new UserInfo();
        user.id = (int)data["id"];
        user.token = (string)data["token"];
        user.headIcon = string.Empty;
        return user;
    }

}

using UnityEngine;


/// <summary>
/// Key for the action parameter in requests.
/// </summary>
public class RequestConsts
{
    /// <summary>
    /// 参数 常量
    /// </summary>
    public class ParameterConsts
    {
        /// <summary>
        /// 行为 参数 Key
        /// </summary>
        public const string Action = "action";
    }
}

namespace ShareData
{
    /// <summary>
    /// 设备消息类型
    /// </summary>
    public enum DeviceMessageTypeEnum
    {
        IO表
    }
}

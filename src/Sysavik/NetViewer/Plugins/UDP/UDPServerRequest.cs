using System;

namespace Sysavik.NetViewer.Plugins.UDP
{
    /// <summary>
    /// UDP 服务器请求处理委托。
    /// </summary>
    /// <param name="ex">异常信息</param>
    public delegate void UdpServerRequestDelegate(Exception ex);
}

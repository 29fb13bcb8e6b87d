/*
 * A static publish-subscribe hub. Listeners are multicast delegates stored per message name in one
 * dictionary shared by all callers. DispatchMessage invokes them synchronously in subscription
 * order. The MonoBehaviour base holds no state, and the dictionary persists across scene loads
 * unless ClearMsgListener runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageCenter : MonoBehaviour
{
    public delegate void DelMessageDelivery(MessageEntity msgEntity);
    //事件字典
    private static Dictionary<string, DelMessageDelivery> _dicMessage = new Dictionary<string, DelMessageDelivery>();

    //监听消息事件
    public static void AddMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (!_dicMessage.ContainsKey(messageType))
        {
            // The null placeholder lets += build the first delegate, since combining null with a
            // handler yields that handler.
            _dicMessage.Add(messageType, null);
        }
        _dicMessage[messageType] += handler;
    }

    //移除消息事件
    public static void RemoveMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (_dicMessage.ContainsKey(messageType))
        {
            // Removing the last handler leaves the key mapped to null, which DispatchMessage
            // skips.
            _dicMessage[messageType] -= handler;
        }

    }

    //清空消息事件
    public static void ClearMsgListener()
    {
        if (_dicMessage != null)
        {
            _dicMessage.Clear();
        }
    }

    //分发消息
    public static void DispatchMessage(string messageType, MessageEntity msgEntity = null)
    {
        if (string.IsNullOrEmpty(messageType))
        {
            return;
        }
        DelMessageDelivery del;
        if (_dicMessage.TryGetValue(messageType, out del))
        {
            if (del != null)
            {
                // If a handler throws, the remaining handlers in the invocation list do not run.
                del(msgEntity);
            }
        }
    }
}

//消息实体
public class MessageEntity
{
    public string Key = null;
    public object[] Value;
    //两种参数传送 MessageEntity(null, obj) or MessageEntity(null, new object[][] { obj })
    //分解消息使用方法： (int)(msgEntity.Value[0] as object[])[0] 
    public MessageEntity(string key = null, params object[] obj)
    {
        this.Key = key;
        // With no extra arguments, Value stays null, so readers must check it before indexing.
        if (obj.Length > 0)
        {
            this.Value = obj;
        }
    }
}

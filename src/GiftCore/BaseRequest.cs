using System;

namespace GiftCore
{
    /// <summary>
    /// The arguments of a bridge call, sent to native as one JSON object of the request's fields.
    /// </summary>
    [Serializable]
    public class BaseRequest
    {
    }
}

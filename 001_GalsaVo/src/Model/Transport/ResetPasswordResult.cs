/*
 * Has no members, so deserializing a JSON object into it keeps no data.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class ResetPasswordResult
    {
    }
}

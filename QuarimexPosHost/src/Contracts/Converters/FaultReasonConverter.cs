using System;
using Quarimex.Pos.Contracts.Exceptions;
using jalneLio.Service.Contracts.Front;

namespace Quarimex.Pos.Converters
{
    public static class FaultReasonConverter
    {
        /// <summary>Maps by member name; a reason the front protocol does not know becomes Unknown.</summary>
        public static QuarimexFaultReason ToDto(this FaultReason reason)
        {
            return Enum.TryParse(reason.ToString(), out QuarimexFaultReason result) ? result : QuarimexFaultReason.Unknown;
        }
    }
}

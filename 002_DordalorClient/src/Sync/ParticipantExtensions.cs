using System.Collections.Generic;
using System.Linq;
using restModel = Dordalor.Client.Rest;
using syncModel = Dordalor.Client.Sync;


namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Converts participants between restful and business models
    /// </summary>
    public static class ParticipantExtensions
    {
        /// <summary>
        /// Converts restful Participants to business Participants
        /// </summary>
        /// <param name="participants">restful Participants</param>
        /// <param name="regionalOrchestrationLayerId">Event Source Id</param>
        /// <returns>bussiness Participants</returns>
        public static IEnumerable<syncModel.Participant> ToModel(this IEnumerable<restModel.Participant> participants, int regionalOrchestrationLayerId)
        {
            // A null source gives an empty sequence, never null, so callers can enumerate without
            // checking. Conversion is deferred: each participant is built only when the result is
            // enumerated, and again on every enumeration.
            return (participants != null ? participants.Select(p => new syncModel.Participant(p, regionalOrchestrationLayerId)) : null) ?? Enumerable.Empty<syncModel.Participant>();
        }
        /// <summary>
        /// Converts business Participants to restful Participants
        /// </summary>
        /// <param name="participants">Business Participants</param>
        /// <returns>restful Participants</returns> 
        public static IEnumerable<restModel.Participant> ToRest(this IEnumerable<syncModel.Participant> participants)
        {
            // A null source gives an empty sequence rather than null. Each element's ToRest runs
            // lazily, once per enumeration of the result.
            return participants?.Select(p => p.ToRest()) ?? Enumerable.Empty<restModel.Participant>();
        }        
    }
}

/*
 * Implements IDemoService by forwarding both calls unchanged to the injected IDemoRepo and
 * returning its result as is.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Jalronor.PeerReview.Assignment.Domain.Model;

namespace Jalronor.Peerreview.MyAssignment.Applications.Service
{
    public class Services : IDemoService
    {
        /// <summary>
        /// Public readonly: callers can reach the repository directly but cannot replace it after
        /// construction.
        /// </summary>
        public readonly IDemoRepo _demo;

        public Services(IDemoRepo demo) 
        {
            _demo = demo;
        }

        public  bool AddManualscriptDetails(DummyAPIDto dtoDetails)
        {
           return _demo.AddManualscriptDetails(dtoDetails);

        }

        public ManuscriptDto GetManuscriptData(string manuscriptId,int UserId)
        {
            return _demo.GetManuscriptData(manuscriptId,UserId);
        }
    }
}

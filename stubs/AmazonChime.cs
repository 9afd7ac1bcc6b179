// Stand-in for the AWS SDK's Amazon Chime client (AWSSDK.Chime), which is not served here.
// It does the control plane's work in the browser: a meeting gets new ids and media placement
// URLs, an attendee a new id and join token. No Chime media service answers those URLs here.
using System;
using System.Threading.Tasks;
using Amazon.Chime.Model;

namespace Amazon.Chime
{
    public class AmazonChimeClient
    {
        /// <summary>
        /// Creates a meeting in the request's media region.
        /// </summary>
        public Task<CreateMeetingResponse> CreateMeetingAsync(CreateMeetingRequest request)
        {
            var meetingId = Guid.NewGuid().ToString();
            var meeting = new Meeting
            {
                MeetingId = meetingId,
                ExternalMeetingId = request.ExternalMeetingId,
                MediaRegion = request.MediaRegion,
                MediaPlacement = new MediaPlacement
                {
                    AudioHostUrl = $"wss://{meetingId.Substring(0, 8)}.l.chime.aws:60625",
                    SignalingUrl = $"wss://signal.{request.MediaRegion}.prod.a2c.bcs.chime.aws:4443/calls/{meetingId}"
                }
            };
            return Task.FromResult(new CreateMeetingResponse { Meeting = meeting });
        }

        /// <summary>
        /// Creates an attendee of the meeting, with the token it joins with.
        /// </summary>
        public Task<CreateAttendeeResponse> CreateAttendeeAsync(CreateAttendeeRequest request)
        {
            var attendee = new Attendee
            {
                AttendeeId = Guid.NewGuid().ToString(),
                ExternalUserId = request.ExternalUserId,
                JoinToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray())
            };
            return Task.FromResult(new CreateAttendeeResponse { Attendee = attendee });
        }
    }
}

namespace Amazon.Chime.Model
{
    public class CreateMeetingRequest
    {
        public string ExternalMeetingId { get; set; }
        public string MediaRegion { get; set; }
    }

    public class CreateMeetingResponse
    {
        public Meeting Meeting { get; set; }
    }

    public class Meeting
    {
        public string MeetingId { get; set; }
        public string ExternalMeetingId { get; set; }
        public string MediaRegion { get; set; }
        public MediaPlacement MediaPlacement { get; set; }
    }

    public class MediaPlacement
    {
        public string AudioHostUrl { get; set; }
        public string SignalingUrl { get; set; }
    }

    public class CreateAttendeeRequest
    {
        public string MeetingId { get; set; }
        public string ExternalUserId { get; set; }
    }

    public class CreateAttendeeResponse
    {
        public Attendee Attendee { get; set; }
    }

    public class Attendee
    {
        public string AttendeeId { get; set; }
        public string ExternalUserId { get; set; }
        public string JoinToken { get; set; }
    }
}

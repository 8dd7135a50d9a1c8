// Stand-in for the GameSparks SDK's request classes the game uses (GameSparks.Api.Requests). Send hands the request to
// GameSparksServer, the stand-in of the game's server; the callback runs later, on the game's frame loop.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse>
    {
        protected readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        protected TRequest Set(string name, object value) { attributes[name] = value; return (TRequest)this; }

        /// <summary>The event key, or for the authentication requests their class name.</summary>
        protected abstract string Key { get; }
        protected virtual bool IsAuthentication { get { return false; } }
        protected abstract TResponse Wrap(GSData reply);

        public void Send(Action<TResponse> callback)
        {
            // Nothing leaves the process: GameSparksServer answers from its data file and queues
            // the wrapped reply for a later frame, whereas the SDK sends the request to the
            // GameSparks service.
            GameSparksServer.Send(Key, attributes, IsAuthentication, reply => callback?.Invoke(Wrap(reply)));
        }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        string eventKey;

        public LogEventRequest SetEventKey(string eventKey) { this.eventKey = eventKey; return this; }
        public LogEventRequest SetEventAttribute(string name, string value) { return Set(name, value); }
        public LogEventRequest SetEventAttribute(string name, long value) { return Set(name, value); }

        protected override string Key { get { return eventKey; } }
        protected override LogEventResponse Wrap(GSData reply) { return new LogEventResponse(reply); }
    }

    public abstract class AuthenticationRequestBase<TRequest> : GSTypedRequest<TRequest, AuthenticationResponse>
        where TRequest : AuthenticationRequestBase<TRequest>
    {
        protected override string Key { get { return GetType().Name; } }
        protected override bool IsAuthentication { get { return true; } }
        protected override AuthenticationResponse Wrap(GSData reply) { return new AuthenticationResponse(reply); }
    }

    public class DeviceAuthenticationRequest : AuthenticationRequestBase<DeviceAuthenticationRequest> { }

    public class FacebookConnectRequest : AuthenticationRequestBase<FacebookConnectRequest>
    {
        /// <summary>
        /// The token is only recorded in GameSparksServer.Requests and never checked, so any value
        /// gets the AUTH reply; the GameSparks service validates it.
        /// </summary>
        public FacebookConnectRequest SetAccessToken(string accessToken) { return Set("accessToken", accessToken); }
        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool value) { return Set("doNotLinkToCurrentPlayer", value); }
        public FacebookConnectRequest SetSwitchIfPossible(bool value) { return Set("switchIfPossible", value); }
    }

    public class GooglePlusConnectRequest : AuthenticationRequestBase<GooglePlusConnectRequest>
    {
        public GooglePlusConnectRequest SetCode(string code) { return Set("code", code); }
        public GooglePlusConnectRequest SetRedirectUri(string redirectUri) { return Set("redirectUri", redirectUri); }
        public GooglePlusConnectRequest SetDoNotLinkToCurrentPlayer(bool value) { return Set("doNotLinkToCurrentPlayer", value); }
        public GooglePlusConnectRequest SetSwitchIfPossible(bool value) { return Set("switchIfPossible", value); }
    }
}

/*
 * Static helpers that send game-center HTTP requests through GiftClientRequest, each typed by an
 * operation, an input and an output class. Every method wraps the caller's success and fail
 * handlers in delegates that skip a null handler, so callers may pass null for either. PlayGame
 * copies the request fields into the operation's input before sending. The other two methods set
 * no input fields.
 */
using GiftClient;
using NorsaRia.Scripts.Bridge.APIOperation;
using GiftUnityNetwork;
using Module.Game;
using Module;
using Bridge.Data;
using NorsaRia.Scripts;

namespace NorsaRia.Scripts.Bridge
{
    public class Gift3Network
    {
        public static void RefreshGameCenter(RequestSuccess<GameCenterData> onSuccess, RequestFail onFail)
        {
            GiftClientRequest<RefreshGameCenterOperation, RefreshGameCenterInput, GameCenterData> request = new GiftClientRequest<RefreshGameCenterOperation, RefreshGameCenterInput, GameCenterData>();

            // The wrapper lets a null onSuccess be ignored instead of throwing a
            // NullReferenceException when the response arrives.
            RequestSuccess<GameCenterData> successAction = delegate (GameCenterData output)
            {
                if (onSuccess != null)
                {
                    onSuccess(output);
                }
            };


            RequestFail failAction = (NetworkError error) =>
            {
                if (onFail != null)
                {
                    onFail(error);
                }
            };
            request.Request(successAction, failAction);
        }

        public static void PlayGame(PlayGameRequest playGameRequest, RequestSuccess<GameReward> onSuccess, RequestFail onFail)
        {
            GiftClientRequest<PlayGameOperation, PlayGameInput, GameReward> request = new GiftClientRequest<PlayGameOperation, PlayGameInput, GameReward>();
            // The input field is a string, so the int level is sent as text; for example, level 3
            // becomes "3".
            request.API.input.game_level = playGameRequest.game_level.ToString();
            request.API.input.game_id = playGameRequest.game_id;
            request.API.input.score = playGameRequest.score;
            
            RequestSuccess<GameReward> successAction = delegate (GameReward output)
            {
                if (onSuccess != null)
                {
                    onSuccess(output);
                }
            };

            RequestFail failAction = (NetworkError error) =>
            {
                if (onFail != null)
                {
                    onFail(error);
                }
            };
            // All input fields are assigned before Request is called.
            request.Request(successAction, failAction);
        }

        public static void GetBigReward(RequestSuccess<BigReward> onSuccess, RequestFail onFail)
        {
            // BigReward is the output type, and no input fields are set on this request.
            GiftClientRequest<GetBigRewardOperation, GetBigRewardInput, BigReward> request = new GiftClientRequest<GetBigRewardOperation, GetBigRewardInput, BigReward>();

            RequestSuccess<BigReward> successAction = delegate (BigReward output)
            {
                if (onSuccess != null)
                {
                    onSuccess(output);
                }
            };

            RequestFail failAction = (NetworkError error) =>
            {
                if (onFail != null)
                {
                    onFail(error);
                }
            };
            request.Request(successAction, failAction);
        }
    }
}

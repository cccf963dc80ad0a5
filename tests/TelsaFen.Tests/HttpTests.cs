/*
 * Tests the client's HTTP Executor against an HttpListener that the test runs itself on the local
 * API address. The constructor resets the engine loop, clears storage, selects the local
 * environment and stores a token, then starts Serve on a background task. Serve records each
 * request's method, raw URL, Authorization, Accept-Language and body into seen, and replies with
 * whatever answer returns, so each test sets answer before it sends anything. Await runs frames
 * until the observable completes and returns either its value or its error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes;
using TelsaFen.MeldaVel.Client.Scenes.Loading;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Markers;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Queue;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TelsaFen.Tests
{
    /// <summary>
    /// The Executor against a listener of the test's own on the local API's address.
    /// </summary>
    public class HttpTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Written by the listener task and read by the test thread, which is why additions take
        /// the lock.
        /// </summary>
        private readonly List<(string Method, string Url, string Authorization, string Language, byte[] Body)> seen = new List<(string, string, string, string, byte[])>();
        /// <summary>
        /// Set by each test before its first request; Serve calls it for every request, so all of a
        /// test's requests follow one reply rule.
        /// </summary>
        private Func<HttpListenerRequest, (int, byte[])> answer;

        public HttpTests()
        {
            EngineLoop.Reset();
            StorageImpl.Instance.Clear();
            StorageImpl.Instance.LocalEnv = true;
            StorageImpl.Instance.Token = "token-1";
            // HttpListener prefixes must end in a slash.
            listener.Prefixes.Add(Urls.Env.LocalHttpApi + "/");
            listener.Start();
            // Not awaited; Serve keeps looping until Dispose closes the listener.
            Task.Run(Serve);
        }

        public void Dispose()
        {
            // Closing the listener stops IsListening, which ends Serve's loop.
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var body = new MemoryStream();
                // The whole body is copied before answer runs, so the recorded bytes are complete
                // whatever answer does.
                context.Request.InputStream.CopyTo(body);
                lock (seen)
                    seen.Add((context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers["Authorization"], context.Request.Headers["Accept-Language"], body.ToArray()));
                var (code, bytes) = answer(context.Request);
                context.Response.StatusCode = code;
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Subscribes with both a value handler and an error handler, then runs frames for up to 10
        /// s until either one fires; the assertion fails if neither does.
        /// </summary>
        private static T Await<T>(IObservable<T> observable, out Exception error)
        {
            var result = default(T);
            Exception failure = null;
            var done = false;
            observable.Subscribe(r => { result = r; done = true; }, e => { failure = e; done = true; });
            Assert.True(EngineLoop.RunUntil(() => done, 10));
            // On success error is null; on failure the result is default(T).
            error = failure;
            return result;
        }

        [Fact]
        public void GetSendsQueryAndTheBearerOnlyWhenAuthorized()
        {
            answer = r => (200, RichThrift.asBytes(r.Url.AbsolutePath.EndsWith("self") ? (Thrift.Protocol.TBase)new PlayerEntity { DisplayName = "Ann" }
                : new MarkersEntity { Markers = new List<MarkerEntity> { new MarkerEntity { Id = 9 } } }));

            // Coordinates with fractions check that the query keeps decimal points: 1.5 and -2.25
            // must appear as written.
            var markers = Await(Executor.Execute<MarkersEntity>(new GetMarkersRequest(1.5, -2.25, 300)), out _);
            var self = Await(Executor.Execute<PlayerEntity>(new GetSelfRequest()), out _);

            Assert.Equal(9, markers.Markers[0].Id);
            Assert.Equal("Ann", self.DisplayName);
            // The markers request carries no Authorization header and language "En", while the
            // self request carries the stored bearer token.
            Assert.Equal(("GET", "/v1/markers?lat=1.5&lng=-2.25&radius=300", null, "En"), (seen[0].Method, seen[0].Url, seen[0].Authorization, seen[0].Language));
            Assert.Equal(("GET", "/v1/player/self", "Bearer token-1"), (seen[1].Method, seen[1].Url, seen[1].Authorization));
        }

        [Fact]
        public void PutCarriesTheThriftPayload()
        {
            answer = r => (200, RichThrift.asBytes(new CreatureEntity { Id = 5, TypeId = 2 }));

            var creature = Await(Executor.Execute<CreatureEntity>(new PutCreatureRequest(5, new CreatureEntity { Id = 5, ActiveAbilities = new List<long> { 3, 4 } })), out _);

            Assert.Equal(2, creature.TypeId);
            Assert.Equal(("PUT", "/v1/creature/5", "Bearer token-1"), (seen[0].Method, seen[0].Url, seen[0].Authorization));
            // The recorded body parses back as a Thrift CreatureEntity, so the entity went out as
            // the payload.
            Assert.Equal(new List<long> { 3, 4 }, RichThrift.parseBytes<CreatureEntity>(seen[0].Body).ActiveAbilities);
        }

        /// <summary>
        /// Loading in queue mode, against a queue that answers the enqueue with an inner error, then with a plain failure.
        /// </summary>
        [Fact]
        public void TheQueuesInnerErrorAndPlainFailureEachShowTheirMessageWithCancelAndNoArena()
        {
            // Both queue outcomes run in one test: each sets the queue-mode args, loads Loading,
            // waits for its message with Cancel, then runs 0.3 s to check that the scene stays
            // Loading.
            foreach (var (result, message) in new[] { (QueueResultType.INNERERROR, "Inner queue error."), (QueueResultType.FAILED, "Can't queue player for battle.") })
            {
                answer = r => (200, RichThrift.asBytes(new PassEntity { Result = result }));
                ArgsBehaviour.Instance.ObjectArgs = new Dictionary<string, object> { { LoadingBehaviour.QueueModeArgsKey, new EnqueueEntity { CreatureId = 1 } } };
                SceneManager.LoadScene("Loading");
                Assert.True(Game.Until(() => Game.Shows(message) && Game.Shows("Cancel")));
                EngineLoop.Run(0.3);
                Assert.Equal("Loading", Game.Scene);
            }
        }

        [Fact]
        public void AnotherStatusBecomesAnHttpExceptionWithItsBody()
        {
            // Status 500 with a Thrift ErrorEntity as the body.
            answer = r => (500, RichThrift.asBytes(new ErrorEntity { Message = "boom" }));

            Await(Executor.Execute<PlayerEntity>(new GetSelfRequest()), out var error);

            Assert.Equal(500, HttpException.GetCode(error));
            Assert.Equal("boom", HttpException.GetErrorEntity(error).Message);
            // DefaultMessage gives a generic text here rather than the body's message.
            Assert.Equal("Oops! Some unexpected error here!", HttpException.DefaultMessage(error, new NGettext.Catalog()));
        }
    }
}

/*
 * Checks the Debug scene's event demo through key presses. Also checks the hashing, JSON and
 * friend-request helpers against fixed inputs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Game.Tests
{
	public class DebugTests
	{
		[Fact]
		public void EventDemoRaisesQueriesAndCountsTheListener()
		{
			var host = TestHost.Start(scene: "Debug");
			string raised = host.Run("key R");
			Assert.Contains("TestEventHandler:RaiseTheTestEvent", raised);
			// The expected text keeps "TestEventHandlerthe" run together, just as the listener
			// writes it.
			Assert.Contains("Listener:TestListener Received TestEvent from the TestEventHandlerthe message Update Request Plz", raised);
			string queried = host.Run("key A");
			Assert.Contains("TestListener:TestEvent:MessageData Plz", queried);
			Assert.Contains("TestListener:TestStruct:MessageStruct Plz", queried);
			Assert.Contains("To an onTestEvent has a 1 listener", host.Run("key T"));
		}

		[Fact]
		public void HelperCallsGiveTheirResults()
		{
			// These are the standard MD5 and SHA-1 digests of "abc", so both helpers give
			// lower-case hex.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
			Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Belvofen.Utility.CalculateHash("abc"));
			Func<string, string> base64 = s => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
			// ParseJsonResponse decodes base64 JSON and gives "response", or "error" when
			// "response" is empty. Input that is not base64 comes back unchanged.
			Assert.Equal("ok", Belvofen.Utility.ParseJsonResponse(base64("{\"response\":\"ok\",\"error\":\"\"}")));
			Assert.Equal("bad", Belvofen.Utility.ParseJsonResponse(base64("{\"response\":\"\",\"error\":\"bad\"}")));
			Assert.Equal("not base64!", Belvofen.Utility.ParseJsonResponse("not base64!"));

			// One instance writes the requests and a new one reads them back, so they outlive the
			// writing object.
			var store = new BinarySerFriendRequests();
			store.SerializeFriendRequests(new List<Friend> { new Friend { name = "ann" } }, new List<Friend>());
			List<Friend> sent, received;
			new BinarySerFriendRequests().DeSerializeFriendRequests(out sent, out received);
			Assert.Equal("ann", Assert.Single(sent).name);
			Assert.Empty(received);
		}
	}
}

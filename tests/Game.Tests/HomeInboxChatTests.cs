/*
 * Drives the running game's home screen through the shared start fixture, with one xUnit fact for
 * each flow: the inbox and its mail, notice, reply, block, delete and attachment tabs, the
 * secretary message, the subscription pack, the special gift, the offer tool, the gift box and
 * chat. Each test sends clicks, inputs or method calls to scene paths through start.host. It then
 * checks the text start.Show renders, the request strings start.Sent returns, or the active state
 * of MainContainer's views. The constructor returns to home before each test, and Dispose checks
 * that every request found an answer. Tests that swap a server answer with start.Answer write the
 * data file's text back afterwards, since later tests share the same fixture.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Under xUnit, every class in the "Start" collection gets the same StartFixture instance, and
	/// these classes run one after another, so scene and answer state carries over from test to
	/// test.
	/// </summary>
	[Collection("Start")]
	public class HomeInboxChatTests : System.IDisposable
	{
		const string INBOX = "MainContainer/RootPanel/inboxPanelView";
		const string READ = "MainContainer/RootPanel/readMailView";
		const string COMPOSE = "MainContainer/RootPanel/composeMailView";
		/// <summary>
		/// The attachment list sits under the inbox panel as a clone of its template.
		/// </summary>
		const string ATTACHMENTS = INBOX + "/attachmentsTemplate(Clone)";
		const string CHAT = "MainContainer/RootPanel/chatPanel";
		const string CONFIRM = "MainContainer/RootPanel/confirmDialogPanel";

		/// <summary>
		/// Shared with the other test classes in the collection; it holds the host, the recorded
		/// requests and the canned answers.
		/// </summary>
		readonly StartFixture start;

		public HomeInboxChatTests(StartFixture start)
		{
			this.start = start;
			// Clears errors recorded by earlier tests so they are not carried into this one.
			start.errors.seen.Clear();
			// Every test starts from the home screen, whatever screen the previous test left open.
			start.Home();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit calls this after each test, including a failing one.
			start.CheckAnswers();
		}

		void OpenInbox()
		{
			// Calls the button's handler by name with no argument, the same call a tap on the
			// inbox button makes.
			start.host.Send("MainContainer/RootPanel/homePanel/inbox", "OnInboxButtonClick", null);
		}

		/** runs frames until the path shows the text (a chat line comes back over the socket in real time) */
		string ShowWhen(string path, string text)
		{
			string shown = start.Show(path);
			// Gives up after 40 rounds (about 1 s of sleep plus 12 s of host time) and returns the
			// last text anyway, so the caller's assertion reports the miss.
			for (int i = 0; i < 40 && !shown.Contains(text); i++)
			{
				// The sleep gives the socket time to deliver the reply between host waits.
				Thread.Sleep(25);
				start.host.Wait(0.3f);
				shown = start.Show(path);
			}
			return shown;
		}

		[Fact]
		public void InboxButtonOpensTheInboxWithTheServersMailsAndCountsTheUnread()
		{
			OpenInbox();
			string shown = start.Show(INBOX);
			Assert.Contains("lab_title label=\"Guild war tonight\"", shown);
			Assert.Contains("lab_name label=\"System\"", shown);
			Assert.NotNull(start.Sent("MailService.getInbox"));
			// The home inbox button's badge counts the unread mails from the getInbox answer; the
			// data holds one.
			Assert.Equal("1", MainContainer._instance.homePanel.inbox.lb_num.text);
		}

		[Fact]
		public void MailOpensWithItsTextAndItsLinkReachesTheServer()
		{
			OpenInbox();
			// "[0]" picks the first cloned row of the grid.
			start.host.Click(INBOX + "/grid/itemTemplate(Clone)[0]");
			Assert.Contains("mailId=12&month=12", start.Sent("MailService.getMail"));
			Assert.Contains("lb_body label=\"Meet at the gate at eight.\"", start.Show(READ));
			start.host.Click(READ + "/btn_action");
			// The action button sends the mail's link parameter to the server and closes the read
			// view.
			Assert.Contains("param=3", start.Sent("MailService.claimSpecialRewards"));
			Assert.False(MainContainer._instance.readMailView.gameObject.activeSelf);
		}

		[Fact]
		public void InboxNoticeOpensWithoutTheLastSenderAndTheBackKeyGoesHome()
		{
			OpenInbox();
			start.host.Click(INBOX + "/grid/itemTemplate(Clone)[0]");
			Assert.Contains("lab_name label=\"Ally\"", start.Show(READ + "/comp_header"));
			start.host.Click(READ + "/btn_close");
			// Switches to the notice tab, whose first row is then opened in the same read view.
			start.host.Click(INBOX + "/btn_notice");
			start.host.Click(INBOX + "/grid/itemTemplate(Clone)[0]");
			string notice = start.Show(READ + "/comp_header");
			Assert.Contains("lab_title label=\"Maintenance\"", notice);
			// The notice header's sender is empty, so "Ally" from the mail opened before does not
			// remain.
			Assert.Contains("lab_name label=\"\"", notice);
			Assert.Contains("lb_body label=\"The servers rest on Friday at 02:00.\"", start.Show(READ));
			// Opening a notice reports its id back through getNotification.
			Assert.Contains("updateIds=31", start.Sent("MailService.getNotification"));
			start.host.Click(READ + "/btn_close");
			// Escape with the inbox on top goes back to the home screen; the wait lets the closing
			// run.
			start.host.Key("Escape");
			start.host.Wait(0.5f);
			Assert.False(MainContainer._instance.inboxPanelView.gameObject.activeSelf);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ReplySendsTheMailAndTheSentTabShowsIt()
		{
			OpenInbox();
			start.host.Click(INBOX + "/grid/itemTemplate(Clone)[0]");
			start.host.Click(READ + "/btn_reply");
			// Reply fills the compose view's name field with the mail's sender.
			Assert.Contains("in_name label=\"Ally\"", start.Show(COMPOSE));
			start.host.Input(COMPOSE + "/in_body", "See you there");
			start.host.Click(COMPOSE + "/btn_send");
			string sent = start.Sent("MailService.sendMail");
			// The trailing "&" makes sure the name field is exactly "Ally" and not a longer name.
			Assert.Contains("name=Ally&", sent);
			Assert.Contains("body=See", sent);
			Assert.False(MainContainer._instance.composeMailView.gameObject.activeSelf);
			start.host.Click(INBOX + "/btn_sent");
			Assert.Contains("lab_title label=\"Guild war tonight\"", start.Show(INBOX + "/grid"));
		}

		[Fact]
		public void BlockMarksTheSenderAndUnblockClearsTheMark()
		{
			// The stock black list answer holds an empty list "[]", which the replace below
			// depends on.
			string none = File.ReadAllText(Path.Combine(start.data, "MailService.getBlackList.json"));
			// Taken before the clicks so the same view object is checked after each answer.
			GameObject mark = MainContainer._instance.readMailView.go_blocked;
			try
			{
				OpenInbox();
				start.host.Click(INBOX + "/grid/itemTemplate(Clone)[0]");
				Assert.False(mark.activeSelf);
				// the server's black list holds the sender once he is blocked
				start.Answer("MailService.getBlackList", none.Replace("[]", "[{\"uid\":1002}]"));
				// The same button blocks when the sender is not on the list and unblocks when he
				// is; the mark follows the refreshed black list.
				start.host.Click(READ + "/btn_block");
				Assert.Contains("uids=1002", start.Sent("MailService.block"));
				Assert.True(mark.activeSelf);
				start.Answer("MailService.getBlackList", none);
				start.host.Click(READ + "/btn_block");
				Assert.Contains("uids=1002", start.Sent("MailService.unblock"));
				Assert.False(mark.activeSelf);
			}
			finally
			{
				// Runs even when an assertion fails, so later tests get the stock black list and
				// no open read view.
				start.Answer("MailService.getBlackList", none);
				start.host.Click(READ + "/btn_close");
			}
		}

		[Fact]
		public void DeleteSendsTheCheckedMails()
		{
			OpenInbox();
			// Ticks the second row's checker; its mail id is 11.
			start.host.Click(INBOX + "/grid/itemTemplate(Clone)[1]/mChecker");
			start.host.Click(INBOX + "/btn_delete");
			Assert.Contains("mailIds=11", start.Sent("MailService.delMail"));
		}

		[Fact]
		public void AttachmentTabListsTheRewardsAndReceivesAll()
		{
			string one = File.ReadAllText(Path.Combine(start.data, "MailService.attachmentList.json"));
			// Inserts a second attachment (ID 42, status 0) after the last entry by replacing the
			// closing "}]}]}" with that entry plus the same closing.
			start.Answer("MailService.attachmentList", one.Replace("}]}]}", "}]},{\"ID\":42,\"Month\":12,\"Title\":\"Boss rewards\",\"LifeTime\":3600,\"Status\":0,\"Rewards\":[{\"count\":20,\"extra\":{\"type\":1,\"subtype\":1,\"count\":20}}]}]}"));
			try
			{
				start.host.Send("MainContainer/RootPanel/homePanel/inbox", "OnInboxButtonClick", null);
				start.host.Click(INBOX + "/btn_attachment");
			}
			finally
			{
				// The list has already been fetched by now, so the stock answer can go back at
				// once.
				start.Answer("MailService.attachmentList", one);
			}
			string shown = start.Show(ATTACHMENTS);
			Assert.Contains("lab_title label=\"Arena rewards\"", shown);
			Assert.Contains("lab_title label=\"Boss rewards\"", shown);
			AttachmentItemView[] items = GameObject.Find(ATTACHMENTS + "/ItemsRoot").GetComponentsInChildren<AttachmentItemView>();
			// Neither attachment is marked as received before the receive-all.
			Assert.All(items, item => Assert.False(item.go_received.activeSelf));
			start.host.Click(ATTACHMENTS + "/ReceiveAllTrigger");
			Assert.NotNull(start.Sent("MailService.attachmentReceiveAll"));
			// Both entries, Arena rewards and Boss rewards, are marked received after the answer:
			// 2 in all.
			Assert.Equal(2, Array.FindAll(items, item => item.go_received.activeSelf).Length);
			// Once everything has been received, the receive-all trigger is disabled.
			Assert.False(MainContainer._instance.inboxPanelView.GetComponentInChildren<AttachmentsListView>().ReceiveAllTrigger.isEnabled);
		}

		[Fact]
		public void AttachmentOpensWithItsRewardsAndIsClaimed()
		{
			OpenInbox();
			start.host.Click(INBOX + "/btn_attachment");
			start.host.Click(ATTACHMENTS + "/ItemsRoot/ItemPrefab(Clone)");
			string shown = start.Show("MainContainer/RootPanel/readAttachMent");
			Assert.Contains("lb_body label=\"Your arena rewards.\"", shown);
			Assert.Contains("qnyLabel label=\"x500\"", shown);
			// OnDeleteClick claims the attachment and closes the view.
			start.host.Send("MainContainer/RootPanel/readAttachMent", "OnDeleteClick", null);
			Assert.Contains("mailId=41&month=12", start.Sent("MailService.attachmentReceive"));
			Assert.False(MainContainer._instance.readAttachMent.gameObject.activeSelf);
		}

		[Fact]
		public void SecretaryShowsTheSystemMessageAndItsButtonFollowsTheLink()
		{
			start.host.Send("MainContainer/RootPanel/homePanel", "onSecretaryClick", null);
			string msg = "MainContainer/RootPanel/homePanel/msgConPrefab(Clone)";
			// The secretary message is filled in after a delay, so the text is polled for.
			Assert.Contains("content label=\"Your arena rewards wait in the inbox.\"", ShowWhen(msg, "Your arena"));
			start.host.Send(msg, "OnButtonClick", null);
			// The button reports the click through BIService.custom and then opens the attachment
			// list.
			Assert.Contains("ID=51", start.Sent("BIService.custom"));
			Assert.Contains("lab_title label=\"Arena rewards\"", start.Show(ATTACHMENTS));
		}

		[Fact]
		public void SubscriptionPackShowsItsChestAndIsClaimed()
		{
			string pack = "MainContainer/RootPanel/homePanel/SalePackView(Clone)";
			start.host.Send(pack, "ShowCurrent", null);
			// The label shows the chest count left (5) beside a localization key with no
			// translation.
			Assert.Contains("lab_count label=\"@_onlinesubscription.chest.left (5)\"", start.Show(pack));
			start.host.Send(pack, "ClaimHandler", null);
			Assert.Contains("packId=8", start.Sent("SubscriptionPackService.claim"));
			// Claiming the pack shows the anniversary gift on the home panel.
			Assert.True(MainContainer._instance.homePanel.transform.Find("anniversaryGiftPrefab(Clone)").gameObject.activeSelf);
		}

		[Fact]
		public void SpecialGiftIsClaimedWhenItsCountDownEnds()
		{
			// Requests recorded before this point are left out of the checks below.
			int sent = start.requests.Count;
			start.StartingWith(() =>
			{
				// No claim has been sent before the count-down runs out.
				Assert.DoesNotContain(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("MailService.claimSpecialGifts"));
				// Runs 9 s, longer than the 6 s count-down in the loadInfo answer below.
				start.host.Wait(9f);
				// claimed at the count-down's end, or as the home screen shows again when another screen was over it
				start.Home();
				Assert.Contains(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("MailService.claimSpecialGifts"));
				Assert.True(MainContainer._instance.homePanel.transform.Find("anniversaryGiftPrefab(Clone)").gameObject.activeSelf);
			}, "UserService.loadInfo", "{\"success\":true,\"action\":\"UserService.loadInfo\",\"specialGift\":{\"countDown\":6}}");
		}

		[Fact]
		public void OfferButtonShowsTheServersOffersWithTheStoresPriceAndBuysItThroughTheStore()
		{
			string offer = "MainContainer/RootPanel/offerToolView";
			start.host.Send("MainContainer/RootPanel/homePanel", "OnOfferToolClick", null);
			// The wait covers the offer info and the payouts requests.
			start.host.Wait(1);
			Assert.NotNull(start.Sent("UserService.getNewOfferInfo"));
			Assert.Contains("source=module_offertool", start.Sent("PayService.payouts"));
			Assert.Contains("l_title label=\"Starter offer\"", start.Show(offer));
			Assert.Contains("m_pageLabel label=\"1/1\"", start.Show(offer));
			// The price comes from the store, not from the offer answer.
			Assert.Contains("$4.99", start.Show(offer + "/priceLabel"));
			start.host.Send(offer, "onClick", null);
			// The buy call ends in the store, whose last recorded purchase is the offer tier's
			// product id.
			Assert.Equal("com.privetor.cncardgame.tier5", PrivetorLab.KPay.KPayMgr.Purchases[PrivetorLab.KPay.KPayMgr.Purchases.Count - 1]);
			start.host.Send(offer, "onClose", null);
			start.host.Wait(1);
			Assert.False(MainContainer._instance.offerToolView.gameObject.activeSelf);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeSelf);
		}

		[Fact]
		public void GiftBoxShowsTheGiftsAndClaimsOne()
		{
			string box = "MainContainer/RootPanel/giftBoxPanel";
			start.host.Send("MainContainer/RootPanel/homePanel", "OnGiftBoxClicked", null);
			// Shows the count of gifts held out of the box's limit: 2 of 50.
			Assert.Contains("giftsCount label=\"2/50\"", start.Show(box));
			start.host.Click(box + "/itemTable/itemPrefab(Clone)[0]/button");
			Assert.Contains("giftGid=61", start.Sent("GiftBoxService.receiveGift"));
			// The claimed row's button switches to the collected text.
			Assert.Contains("buttonText label=\"@_giftbox.collected\"", start.Show(box + "/itemTable/itemPrefab(Clone)[0]"));
		}

		[Fact]
		public void GiftBoxClaimAllShowsWhatTheChestsGave()
		{
			start.host.Send("MainContainer/RootPanel/homePanel", "OnGiftBoxClicked", null);
			// While the gift box is open, the toolbar's first slot is its claim-all button.
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[0]");
			Assert.NotNull(start.Sent("GiftBoxService.receiveAllGifts"));
			Assert.Contains("itemCount label=\"x 2\"", start.Show("MainContainer/RootPanel/chestGiftView"));
			start.host.Click("MainContainer/RootPanel/chestGiftView/OKBtn");
			start.host.Wait(0.5f);
			// After OK and a short wait, the chest view no longer appears in the root panel's
			// shown tree.
			Assert.DoesNotContain("chestGiftView", start.Show("MainContainer/RootPanel"));
		}

		[Fact]
		public void ChatLineGoesThroughTheChatServerAndShowsInTheBar()
		{
			// Sending needs a live connection to the chat server.
			Assert.True((ApplicationFacade.Instance.RetrieveProxy(KBChatProxy.NAME) as KBChatProxy).connected);
			start.host.Input(CHAT + "/input", "hello world");
			start.host.Click(CHAT + "/btn_send");
			// The line shows only after it comes back from the chat server with the player's name
			// in front.
			Assert.Contains("Label label=\"Player : hello world\"", ShowWhen(CHAT, "hello world"));
			// another line at once is too soon
			start.host.Input(CHAT + "/input", "hello again");
			start.host.Click(CHAT + "/btn_send");
			// Tip 2 is the refusal for a line sent too soon after the last one.
			Assert.Contains("desc label=\"@_chat.tips.2 ()\"", start.Show(CONFIRM));
			// Closes the dialog so it does not cover the screen for the next test.
			start.host.Send(CONFIRM, "OnClickOK", null);
		}

		[Fact]
		public void ChatLineOverTheAllowanceOfTheLevelAndTheLinesUsedIsRefused()
		{
			// a level-1 player (ten lines a day) who used ten, as the sign-in's chat tells
			string signin = File.ReadAllText(Path.Combine(start.data, "UserService.signin.json"));
			// The sign-in answer's chat usage goes from 0 used, no count-down, to 10 used with a
			// 3600 s count-down.
			start.StartingWith(() =>
			{
				start.host.Input(CHAT + "/input", "hi");
				start.host.Click(CHAT + "/btn_send");
				// Tip 1 is the refusal once the day's lines are used up.
				Assert.Contains("desc label=\"@_chat.tips.1 ()\"", start.Show(CONFIRM));
				start.host.Send(CONFIRM, "OnClickCancel", null);
			}, "UserService.signin", signin.Replace("\"used\": 0, \"countDown\": 0", "\"used\": 10, \"countDown\": 3600"));
		}
	}
}

/*
 * Checks how MBMessage derives display values: a short or full post date depending on
 * CurrentDate's year, offers and read status picked by whether UserId is the initiator or the
 * contact, and the offer-price flag. Properties are changed between assertions, so each value must
 * follow the latest fields.
 */
using System;
using System.Globalization;
using BraroVan.Models;
using Xunit;

namespace BraroVan.Tests.Models
{
    public class MBMessageDisplayTests
    {
        [Fact]
        public void PostDateIsShortInTheCurrentYearAndFullOtherwise()
        {
            // Fixes month names, 12-hour time and date order regardless of the machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var m = new MBMessage { CurrentDate = new DateTime(2026, 12, 18), PostTime = new DateTime(2026, 3, 5, 21, 7, 0) };
            Assert.Equal("Mar 05", m.PostTimeDateOnly);
            Assert.Equal("9:07 PM", m.PostTimeTimeOnly);
            m.PostTime = new DateTime(2018, 3, 5);
            Assert.Equal("3/5/2018", m.PostTimeDateOnly);
        }

        [Fact]
        public void OffersAreSeenFromTheReadersSide()
        {
            // As user 1, the initiator, the contact's "0" offer stays hidden; as user 2 the sides
            // swap; user 3 matches neither and gets null.
            var m = new MBMessage { UserId = "1", InitiatorUserId = "1", ContactUserId = "2", OfferByInitiator = "10", OfferByContactUser = "0" };
            Assert.Equal("10", m.OfferByMe);
            Assert.Equal("0", m.OfferByOtherPerson);
            Assert.False(m.VisibilityOfferByOtherPerson);
            m.UserId = "2";
            Assert.Equal("0", m.OfferByMe);
            Assert.True(m.VisibilityOfferByOtherPerson);
            m.UserId = "3";
            Assert.Null(m.OfferByMe);
            Assert.False(m.VisibilityOfferByOtherPerson);
        }

        [Fact]
        public void ReadStatusDefaultsToUnreadOnlyForAParticipant()
        {
            var m = new MBMessage { UserId = "1", InitiatorUserId = "1", ContactUserId = "2" };
            Assert.Equal("0", m.ReadStatusByMe);
            m.ReadStatusByContactUser = "1";
            m.UserId = "2";
            Assert.Equal("1", m.ReadStatusByMe);
            // User 2 no longer matches either side, so the status is null.
            m.ContactUserId = null;
            Assert.Null(m.ReadStatusByMe);
        }

        [Fact]
        public void OfferPriceMoreThanZeroTreatsMissingAsNo()
        {
            Assert.False(new MBMessage().IsOfferPriceMoreThanZero);
            Assert.True(new MBMessage { OfferPrice = 0.5m }.IsOfferPriceMoreThanZero);
        }
    }
}

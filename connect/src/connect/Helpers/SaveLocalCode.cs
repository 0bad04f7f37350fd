/*
 * Keeps a local SQLite copy of cards, card extras, links between cards, manually added connections
 * and color themes, all through one connection opened at App.DBLocation. Every method calls
 * CreateTable for each table it touches before using it, so any method can be the first call on a
 * new database. The save methods work as upserts: they look a row up by CardId, RefKey or card
 * pair, insert it when absent and otherwise overwrite selected fields. The two online methods
 * download JSON from Settings.WebsiteUrl when internet access is reported and hand the result to
 * SaveCardsFromOnline or SaveCard. Cards saved from the card list are stored with IsFullCard
 * false, while SaveCard sets it true, and GetCardOffline returns only full cards. Read methods
 * copy rows into new model objects rather than returning the rows themselves.
 */
using Connect.Models;
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Essentials;
using Device = Xamarin.Forms.Device;

namespace Connect.Helpers
{
    public class SaveLocalCode
    {
        /// <summary>
        /// Each instance opens its own connection when it is constructed, and every method on the
        /// instance shares it.
        /// </summary>
        readonly SQLiteConnection DB = new SQLiteConnection(App.DBLocation);
        /// <summary>
        /// Computed once, at construction, as UTC plus two hours. Every DateCreated, DateModified
        /// and DateAdded written through one instance therefore gets this same value, not the time
        /// of the individual save.
        /// </summary>
        readonly System.DateTime dateTime = System.DateTime.UtcNow.AddHours(2);

        #region CardModel OFFLINE Operations

        /// <summary>
        /// Upserts a full card by CardId and then its extras. cardModel.CardExtras must not be
        /// null, because SaveExtras enumerates it.
        /// </summary>
        public void SaveCard(CardModel cardModel)
        {
            DB.CreateTable<CardTableModel>();
            // SingleOrDefault throws when more than one row matches, so CardId is expected to be
            // unique in the table.
            CardTableModel cardFound = DB.Table<CardTableModel>().SingleOrDefault(p => p.CardId == cardModel.CardId);
            if (cardFound == null)
            {
                CardTableModel cardTableModel = new CardTableModel()
                {
                    CardId = cardModel.CardId,
                    UserId = cardModel.UserId,
                    Address = cardModel.Address,
                    UserName = cardModel.UserName,
                    JobTitle = cardModel.JobTitle,
                    Company = cardModel.Company,
                    Email = cardModel.Email,
                    Mobile1 = cardModel.Mobile1,
                    Mobile2 = cardModel.Mobile2,
                    Website = cardModel.Website,
                    Img = cardModel.Img,
                    Color = cardModel.Color,
                    ColorTheme = cardModel.ColorTheme,
                    DateCreated = dateTime,
                    DateModified = dateTime,
                    ConnectionsCount = cardModel.ConnectionsCount,
                    IsFullCard = true
                };
                // Only a new row gets DateCreated. ConnectionsCount is copied here but not on the
                // update path below.
                DB.Insert(cardTableModel);
            }
            else
            {
                cardFound.Address = cardModel.Address;
                cardFound.Color = cardModel.Color;
                cardFound.Img = cardModel.Img;
                cardFound.ColorTheme = cardModel.ColorTheme;
                cardFound.Company = cardModel.Company;
                // An update leaves DateCreated alone and moves only DateModified forward.
                cardFound.DateModified = dateTime;
                cardFound.Email = cardModel.Email;
                cardFound.JobTitle = cardModel.JobTitle;
                cardFound.Mobile1 = cardModel.Mobile1;
                cardFound.Mobile2 = cardModel.Mobile2;
                cardFound.UserName = cardModel.UserName;
                cardFound.Website = cardModel.Website;
                // This also upgrades a summary row that was stored by SaveCardsFromOnline, which
                // makes it visible to GetCardOffline.
                cardFound.IsFullCard = true;
                cardFound.UserId = cardModel.UserId;
                DB.Update(cardFound);
            }

            SaveExtras(cardModel.CardExtras);
        }

        /// <summary>
        /// Upserts each extra by RefKey. A found row takes all incoming values, including Id and
        /// CardId, before it is written back.
        /// </summary>
        public void SaveExtras(List<CardExtraModel> cardExtras)
        {
            DB.CreateTable<CardExtraModel>();
            foreach (CardExtraModel extraModel in cardExtras)
            {
                CardExtraModel extraFound = DB.Table<CardExtraModel>().SingleOrDefault(p => p.RefKey == extraModel.RefKey);
                if (extraFound == null)
                {
                    DB.Insert(extraModel);
                }
                else
                {
                    extraFound.RefKey = extraModel.RefKey;
                    extraFound.Title = extraModel.Title;
                    extraFound.Value = extraModel.Value;
                    extraFound.CardId = extraModel.CardId;
                    extraFound.Id = extraModel.Id;
                    DB.Update(extraFound);
                }
            }
        }

        /// <summary>
        /// Returns copies of the cards whose UserId equals Settings.UserID. With no matching rows,
        /// the loop adds nothing and an empty list is returned. The copies leave out the dates,
        /// IsFullCard and ConnectionsCount.
        /// </summary>
        public List<CardTableModel> GetCardsOffline()
        {
            List<CardTableModel> myCards = new List<CardTableModel>();
            DB.CreateTable<CardTableModel>();
            var Cards = DB.Table<CardTableModel>().Where(p => p.UserId == Settings.UserID);
            if (Cards != null)
            {
                foreach (var card in Cards)
                {
                    myCards.Add(new CardTableModel()
                    {
                        CardId = card.CardId,
                        UserId = card.UserId,
                        UserName = card.UserName,
                        Address = card.Address,
                        Company = card.Company,
                        CardNum = card.CardNum,
                        Email = card.Email,
                        JobTitle = card.JobTitle,
                        Mobile1 = card.Mobile1,
                        Mobile2 = card.Mobile2,
                        Color = card.Color,
                        ColorTheme = card.ColorTheme,
                        Img = card.Img,
                        Website = card.Website
                    });
                }

                return myCards;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Downloads the user's card list and stores it as summary rows. Nothing happens without
        /// internet access or on a non-200 status. Any exception, including a JSON body of null
        /// that makes Count throw, is swallowed, so the caller cannot tell whether anything was
        /// saved.
        /// </summary>
        public async System.Threading.Tasks.Task GetCardsFromOnline()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    using HttpClient client = new HttpClient();
                    using HttpResponseMessage httpResponse = await client.GetAsync(Settings.WebsiteUrl + "card/getmycards?userid=" + Settings.UserID.ToString());
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var MyCards = JsonConvert.DeserializeObject<List<ConnectionReplyModel>>(await httpResponse.Content.ReadAsStringAsync());
                        // An empty list skips saving, so local rows stay as they were.
                        if (MyCards.Count >= 1)
                        {
                            for (int i = 0; i < MyCards.Count; i++)
                            {
                                // Cards without an image are given "defaultimg" before they are
                                // stored. For example, an Img of "" is saved as "defaultimg".
                                if (MyCards[i].Img == null || MyCards[i].Img == "")
                                {
                                    MyCards[i].Img = "defaultimg";
                                }
                            }

                            SaveCardsFromOnline(MyCards, Settings.UserID);
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Stores only the id, name, job title, image and colors of each card, under the given
        /// owner userid. New rows are marked IsFullCard false, so GetCardOffline ignores them until
        /// SaveCard fills them in.
        /// </summary>
        public void SaveCardsFromOnline(List<ConnectionReplyModel> MyCards, int userid)
        {
            DB.CreateTable<CardTableModel>();
            foreach (var cardModel in MyCards)
            {
                CardTableModel cardFound = DB.Table<CardTableModel>().SingleOrDefault(p => p.CardId == cardModel.CardId);
                if (cardFound == null)
                {
                    CardTableModel cardTableModel = new CardTableModel
                    {
                        CardId = cardModel.CardId,
                        UserId = userid,
                        UserName = cardModel.UserName,
                        JobTitle = cardModel.JobTitle,
                        Color = cardModel.Color,
                        Img = cardModel.Img,
                        ColorTheme = cardModel.ColorTheme,
                        IsFullCard = false
                    };
                    DB.Insert(cardTableModel);
                }
                else
                {
                    // IsFullCard is not touched on update, so a card that was already full keeps
                    // its other fields and stays full.
                    cardFound.UserId = userid;
                    cardFound.UserName = cardModel.UserName;
                    cardFound.JobTitle = cardModel.JobTitle;
                    cardFound.Img = cardModel.Img;
                    cardFound.Color = cardModel.Color;
                    cardFound.ColorTheme = cardModel.ColorTheme;
                    DB.Update(cardFound);
                }
            }
        }

        /// <summary>
        /// Removes a card that the server has deleted.
        /// </summary>
        public void RemoveCard(string cardid)
        {
            // Only rows in the card table are deleted. Extras and connection links for that card
            // are left in their own tables.
            DB.CreateTable<CardTableModel>();
            DB.Table<CardTableModel>().Delete(p => p.CardId == cardid);
        }

        /// <summary>
        /// Returns null unless a row with this CardId exists and has IsFullCard set. The extras are
        /// gathered by CardId into new objects that carry Id, RefKey, Title and Value but not
        /// CardId.
        /// </summary>
        public CardModel GetCardOffline(string cardid)
        {
            DB.CreateTable<CardTableModel>();
            CardTableModel card = DB.Table<CardTableModel>().SingleOrDefault(p => p.CardId == cardid && p.IsFullCard);
            if (card == null)
            {
                return null;
            }

            CardModel cardModel = new CardModel()
            {
                CardId = card.CardId,
                UserId = card.UserId,
                UserName = card.UserName,
                JobTitle = card.JobTitle,
                Color = card.Color,
                Company = card.Company,
                Address = card.Address,
                Mobile1 = card.Mobile1,
                Mobile2 = card.Mobile2,
                ColorTheme = card.ColorTheme,
                Website = card.Website,
                Email = card.Email,
                Img = card.Img,
                DateCreated = card.DateCreated,
                DateModified = card.DateModified
            };
            List<CardExtraModel> cardExtras = new List<CardExtraModel>();
            DB.CreateTable<CardExtraModel>();
            // The extras are matched to the card only through CardId, the value SaveExtras stored
            // for each extra.
            var Extras = DB.Table<CardExtraModel>().Where(p => p.CardId == cardModel.CardId);
            foreach (var item in Extras)
            {
                cardExtras.Add(new CardExtraModel()
                {
                    Id = item.Id,
                    RefKey = item.RefKey,
                    Title = item.Title,
                    Value = item.Value
                });
            }
            cardModel.CardExtras = cardExtras;
            return cardModel;
        }

        /// <summary>
        /// Downloads one card and saves it through SaveCard, which requires CardExtras to be
        /// non-null. This method has no try/catch, so network and JSON exceptions reach the caller.
        /// Without internet access it does nothing.
        /// </summary>
        public async System.Threading.Tasks.Task GetCardOnline(string cardid)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                using HttpClient client = new HttpClient();
                using HttpResponseMessage httpResponse = await client.GetAsync(Settings.WebsiteUrl + "card/get?cardid=" + cardid);
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    var cardModel = JsonConvert.DeserializeObject<CardModel>(await httpResponse.Content.ReadAsStringAsync());
                    if (cardModel != null)
                    {
                        SaveCard(cardModel);
                    }
                }
            }
        }

        #endregion

        #region Connection OFFLINE Operations
        /// <summary>
        /// A link between two cards has no direction: the pair is matched in either order. For
        /// example, saving (A,B) and then (B,A) leaves one row, whose MainCardId is A. A link that
        /// already exists is not rewritten.
        /// </summary>
        public void SaveConnectionRelation(string maincardid, string contactcardid)
        {
            DB.CreateTable<ConnectionsTable>();
            // SingleOrDefault throws if both orders of the pair have somehow been stored.
            ConnectionsTable relationFound = DB.Table<ConnectionsTable>().SingleOrDefault(p => (p.MainCardId == maincardid && p.ContactCardId == contactcardid) ||
                (p.MainCardId == contactcardid && p.ContactCardId == maincardid));
            if (relationFound == null)
            {
                ConnectionsTable connectionsTable = new ConnectionsTable()
                {
                    MainCardId = maincardid,
                    ContactCardId = contactcardid,
                };
                DB.Insert(connectionsTable);
            }
        }

        /// <summary>
        /// Uses the same either-order match as SaveConnectionRelation, so either argument order
        /// deletes the row. A missing link is a no-op.
        /// </summary>
        public void RemoveConnectionRelation(string maincardid, string contactcardid)
        {
            DB.CreateTable<ConnectionsTable>();
            ConnectionsTable relationFound = DB.Table<ConnectionsTable>().SingleOrDefault(p => (p.MainCardId == maincardid && p.ContactCardId == contactcardid) ||
                (p.MainCardId == contactcardid && p.ContactCardId == maincardid));
            if (relationFound != null)
            {
                DB.Delete(relationFound);
            }
        }

        /// <summary>
        /// For each link that touches cardid, it loads the card at the other end and returns those
        /// cards. A link whose other card is not stored locally is skipped. For example, with links
        /// (X,A) and (B,X) and only A stored, the result is [A].
        /// </summary>
        public List<CardTableModel> GetCardConnectionsOffline(string cardid)
        {
            List<CardTableModel> cardConns = new List<CardTableModel>();
            DB.CreateTable<CardTableModel>();
            DB.CreateTable<ConnectionsTable>();
            TableQuery<ConnectionsTable> relations = DB.Table<ConnectionsTable>().Where(p => p.MainCardId == cardid || p.ContactCardId == cardid);
            if (relations == null)
            {
                return null;
            }
            else
            {
                foreach (var relation in relations)
                {
                    CardTableModel card = null;
                    // A link with both ends equal to cardid takes this branch and looks up the
                    // card itself.
                    if (relation.MainCardId == cardid)
                    {
                        card = DB.Table<CardTableModel>().SingleOrDefault(p => p.CardId == relation.ContactCardId);
                    }
                    else if (relation.ContactCardId == cardid)
                    {
                        card = DB.Table<CardTableModel>().SingleOrDefault(p => p.CardId == relation.MainCardId);
                    }

                    if (card != null)
                    {
                        cardConns.Add(card);
                    }
                }

                return cardConns;
            }
        }

        #endregion

        #region ConnectionManual OFFLINE Operations

        /// <summary>
        /// Looks a manual connection up by RefKey and returns a copy, or null if none is found. The
        /// copy does not carry IsSavedOnline.
        /// </summary>
        public ConnectionManualModel GetConnectionManual(string refkey)
        {
            DB.CreateTable<ConnectionManualModel>();
            ConnectionManualModel manualModel = DB.Table<ConnectionManualModel>().SingleOrDefault(p => p.RefKey == refkey);
            if (manualModel != null)
            {
                return new ConnectionManualModel()
                {
                    Id = manualModel.Id,
                    CardId = manualModel.CardId,
                    UserName = manualModel.UserName,
                    JobTitle = manualModel.JobTitle,
                    Company = manualModel.Company,
                    Website = manualModel.Website,
                    Email = manualModel.Email,
                    Address = manualModel.Address,
                    Mobile1 = manualModel.Mobile1,
                    Mobile2 = manualModel.Mobile2,
                    RefKey = manualModel.RefKey,
                    DateAdded = manualModel.DateAdded,
                    Img = manualModel.Img,
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Matching is by RefKey. An entry that is not found keeps the RefKey, Id and Img passed in;
        /// only a local entry without them gets a new RefKey, a negative Id and "defaultimg".
        /// </summary>
        public void SaveConnectionManual(ConnectionManualModel manualModel)
        {
            DB.CreateTable<ConnectionManualModel>();
            ConnectionManualModel manualFound = DB.Table<ConnectionManualModel>().SingleOrDefault(p => p.RefKey == manualModel.RefKey);
            if (manualFound == null)
            {
                ConnectionManualModel connectionManualModel = new ConnectionManualModel()
                {
                    Id = manualModel.Id != 0 ? manualModel.Id : -GenerateIds.Getnumid(),
                    CardId = manualModel.CardId,
                    UserName = manualModel.UserName,
                    JobTitle = manualModel.JobTitle,
                    Company = manualModel.Company,
                    Website = manualModel.Website,
                    Email = manualModel.Email,
                    Address = manualModel.Address,
                    Mobile1 = manualModel.Mobile1,
                    Mobile2 = manualModel.Mobile2,
                    RefKey = string.IsNullOrEmpty(manualModel.RefKey) ? GenerateIds.GetUniqueid() : manualModel.RefKey,
                    DateAdded = dateTime,
                    IsSavedOnline = manualModel.IsSavedOnline,
                    Img = string.IsNullOrEmpty(manualModel.Img) ? "defaultimg" : manualModel.Img,
                };
                // DateAdded is always taken from the instance timestamp, even if the caller
                // supplied one.
                DB.Insert(connectionManualModel);
            }
            else
            {
                // An update takes the caller's Id only when it has one. CardId, RefKey, DateAdded
                // and Img are left unchanged.
                if (manualModel.Id != 0)
                    manualFound.Id = manualModel.Id;
                manualFound.UserName = manualModel.UserName;
                manualFound.JobTitle = manualModel.JobTitle;
                manualFound.Website = manualModel.Website;
                manualFound.Address = manualModel.Address;
                manualFound.Email = manualModel.Email;
                manualFound.Company = manualModel.Company;
                manualFound.Mobile1 = manualModel.Mobile1;
                manualFound.Mobile2 = manualModel.Mobile2;
                manualFound.IsSavedOnline = manualModel.IsSavedOnline;
                DB.Update(manualFound);
            }
        }

        /// <summary>
        /// Removes by Id rather than by RefKey, so a local entry must be removed by its generated
        /// Id. A missing Id is a no-op.
        /// </summary>
        public void RemoveConnectionManual(int id)
        {
            DB.CreateTable<ConnectionManualModel>();
            ConnectionManualModel manualFound = DB.Table<ConnectionManualModel>().SingleOrDefault(p => p.Id == id);
            if (manualFound != null)
            {
                DB.Delete(manualFound);
            }
        }

        /// <summary>
        /// Returns copies of the manual connections stored under this CardId. It returns null, not
        /// an empty list, when there are none, so callers must check for null.
        /// </summary>
        public List<ConnectionManualModel> GetConnectionManuals(string cardid)
        {
            List<ConnectionManualModel> myManuals = new List<ConnectionManualModel>();
            DB.CreateTable<ConnectionManualModel>();
            var Manuals = DB.Table<ConnectionManualModel>().Where(p => p.CardId == cardid);
            // Count() runs its own count query before the foreach runs the select.
            if (Manuals.Count() >= 1)
            {
                foreach (var man in Manuals)
                {
                    myManuals.Add(new ConnectionManualModel()
                    {
                        Id = man.Id,
                        CardId = man.CardId,
                        UserName = man.UserName,
                        JobTitle = man.JobTitle,
                        Company = man.Company,
                        Website = man.Website,
                        Email = man.Email,
                        Address = man.Address,
                        Mobile1 = man.Mobile1,
                        Mobile2 = man.Mobile2,
                        RefKey = man.RefKey,
                        DateAdded = man.DateAdded,
                        Img = man.Img
                    });
                }

                return myManuals;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the overload above, but covers every manual connection regardless of card, and
        /// returns null when the table is empty.
        /// </summary>
        public List<ConnectionManualModel> GetConnectionManuals()
        {
            List<ConnectionManualModel> myManuals = new List<ConnectionManualModel>();
            DB.CreateTable<ConnectionManualModel>();
            var Manuals = DB.Table<ConnectionManualModel>().ToList();
            if (Manuals.Count() >= 1)
            {
                foreach (var man in Manuals)
                {
                    myManuals.Add(new ConnectionManualModel()
                    {
                        Id = man.Id,
                        CardId = man.CardId,
                        UserName = man.UserName,
                        JobTitle = man.JobTitle,
                        Company = man.Company,
                        Website = man.Website,
                        Email = man.Email,
                        Address = man.Address,
                        Mobile1 = man.Mobile1,
                        Mobile2 = man.Mobile2,
                        RefKey = man.RefKey,
                        DateAdded = man.DateAdded,
                        Img = man.Img
                    });
                }

                return myManuals;
            }
            else
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Empties the card, manual connection, extra and link tables. Color themes are kept. Each
        /// table is read into a list first, and its rows are then deleted one by one.
        /// </summary>
        public void DeleteAllSavedValues()
        {
            DB.CreateTable<CardTableModel>();
            DB.CreateTable<ConnectionManualModel>();
            DB.CreateTable<CardExtraModel>();
            DB.CreateTable<ConnectionsTable>();
            List<CardExtraModel> lstExtras = DB.Table<CardExtraModel>().ToList();
            List<CardTableModel> lstCards = DB.Table<CardTableModel>().ToList();
            List<ConnectionManualModel> lstManuals = DB.Table<ConnectionManualModel>().ToList();
            List<ConnectionsTable> lstConnections = DB.Table<ConnectionsTable>().ToList();

            foreach (var extra in lstExtras)
            {
                DB.Delete(extra);
            }

            foreach (var card in lstCards)
            {
                DB.Delete(card);
            }

            foreach (var connection in lstManuals)
            {
                DB.Delete(connection);
            }

            // Only deletes on the link table are wrapped. A failure there is swallowed, while a
            // failure on the earlier tables propagates and leaves the later tables untouched.
            try
            {
                foreach (var connection in lstConnections)
                {
                    DB.Delete(connection);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Inserts six named themes, each with light, middle and dark hex colors, but only when the
        /// theme table is empty. Repeated calls therefore add no duplicates, and a table holding
        /// even one theme gets none of these.
        /// </summary>
        public void SeedColorThemes()
        {
            DB.CreateTable<ColorThemesModel>();
            if (DB.Table<ColorThemesModel>().ToList().Count == 0)
            {
                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Blue",
                    ColorLight = "#1996F4",
                    ColorMiddle = "#0C4ADB",
                    ColorDark = "#154269"
                });

                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Red",
                    ColorLight = "#F41919",
                    ColorMiddle = "#C10E0E",
                    ColorDark = "#691515"
                });

                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Green",
                    ColorLight = "#19F4A8",
                    ColorMiddle = "#0DBE87",
                    ColorDark = "#156952"
                });

                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Purple",
                    ColorLight = "#A819F4",
                    ColorMiddle = "#9B0CDB",
                    ColorDark = "#421569"
                });

                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Yellow",
                    ColorLight = "#F4D219",
                    ColorMiddle = "#C3B40B",
                    ColorDark = "#696915"
                });

                DB.Insert(new ColorThemesModel()
                {
                    ThemeName = "Black",
                    ColorLight = "#485563",
                    ColorMiddle = "#222222",
                    ColorDark = "#000000"
                });
            }
        }

    }
}

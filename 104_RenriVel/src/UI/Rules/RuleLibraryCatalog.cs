/*
 * Builds the fixed catalog of ready-made mail rule templates that the rules UI offers, grouped
 * into fifteen sections such as general, people, calendar, finance, travel, media and sales. Each
 * template pairs a localized name and description with one action and a set of match settings:
 * sender patterns, subject-word keys, header names, or boolean switches for calendar invites, CC,
 * high priority and multi-item checks. The groups and templates are assembled on every read of
 * Groups, so callers always get fresh objects and no state is shared between reads. The three
 * small helpers at the bottom build the AddTag, Flag and Pin actions that the templates attach.
 */
using System.Collections.Generic;

namespace RenriVel.UI.Rules
{
	/// <summary>
	/// Static and holds no fields, so it has no setup step and no call order to follow; everything
	/// is built on demand by the members below. The only way into the catalog is Groups; AddTag,
	/// Flag and Pin are private and serve only as shorthand inside its template list.
	/// </summary>
	internal static class RuleLibraryCatalog
	{
		/// <summary>
		/// The collection expressions are target-typed to IReadOnlyList&lt;T&gt;, so callers can
		/// read and enumerate the groups but cannot add or remove any through this type. Group
		/// order and the order of templates inside each group are exactly the order written here. A
		/// template name can appear in more than one group: the general section has broad
		/// templates, and later sections split the same areas into single-provider ones, for
		/// example the general shopping list against the separate Amazon, eBay and IKEA entries.
		/// </summary>
		public static IReadOnlyList<RuleLibraryGroupDefinition> Groups
		{
			// Each read runs the whole expression again, allocating every group, template and
			// action object anew and reading every resource string again. Two reads therefore
			// never return the same instances, so reference equality between results of separate
			// reads fails. A caller that walks the catalog several times should keep one result in
			// a local instead of reading the property repeatedly.
			get
			{
				return
				[
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionGeneral,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralRemindersName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralRemindersDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagReminder),
								FromAddress: "reminder@, reminders@, notifications@",
								SubjectWords: "TemplateGeneralRemindersSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralNewslettersName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralNewslettersDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagNewsletter),
								FromAddress: "newsletter@, news@, digest@, updates@, marketing@",
								SubjectWords: "TemplateGeneralNewslettersSubjectWords",
								HeaderName: "List-Unsubscribe:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralForumsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralForumsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagForum),
								FromAddress: "reddit.com, redditmail.com, quora.com, stackexchange.com, stackoverflow.email, groups.io",
								SubjectWords: "TemplateGeneralForumsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralCalendarName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralCalendarDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCalendar),
								FromAddress: "calendly.com, doodle.com",
								SubjectWords: "TemplateGeneralCalendarSubjectWords",
								HasCalendarInvite: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralFinanceName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralFinanceDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFinance),
								FromAddress: "invoice@, billing@, receipt@, receipts@, payments@",
								SubjectWords: "TemplateGeneralFinanceSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralTravelName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralTravelDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTravel),
								// bookingsTravels
								FromAddress: $"\tbooking.com, expedia.com, hotels.com, agoda.com, trip.com, marriott.com, hilton.com, hyatt.com, ihg.com,\r\n\taccor.com, radissonhotels.com, choicehotels.com, wyndhamhotels.com, bestwestern.com, hostelworld.com,\r\n\tairbnb.com, kiwi.com, skyscanner.com, skyscanner.net, going.com, airhelp.com, lufthansa.com, swiss.com,\r\n\taustrian.com, brusselsairlines.com, eurowings.com, airfrance.com, klm.com, transavia.com, britishairways.com,\r\n\tiberia.com, vueling.com, aerlingus.com, ryanair.com, easyjet.com, wizzair.com, lot.com, flysas.com,\r\n\tfinnair.com, norwegian.com, flytap.com, turkishairlines.com, emirates.com, qatarairways.com, etihad.com,\r\n\tunited.com, delta.com, aa.com, americanairlines.com, southwest.com, jetblue.com, alaskaair.com, aircanada.com,\r\n\tsingaporeair.com, cathaypacific.com, ana.co.jp, jal.co.jp, airchina.com, qantas.com, virginaustralia.com,\r\n\tcondor.com, discover-airlines.com, hertz.com, avis.com, budget.com, enterprise.com, nationalcar.com, alamo.com,\r\n\tsixt.com, europcar.com, dollar.com, thrifty.com, uber.com, amtrak.com, eurostar.com, bahn.de, oebb.at,\r\n\tsncf.com, trenitalia.com, italotreno.com, renfe.com, sbb.ch, cd.cz, regiojet.com, leoexpress.com, ns.nl,\r\n\tthetrainline.com",
								SubjectWords: "TemplateGeneralTravelSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralShoppingName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralShoppingDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagShopping),
								// shoppingWebsites
								FromAddress: $"\tamazon.com, amazon.de, amazon.co.uk, amazon.fr, amazon.it, amazon.es, amazon.ca, amazon.com.au, amazon.co.jp,\r\n\tebay.com, ebay.de, ebay.co.uk, ebay.fr, ebay.it, ebay.es, walmart.com, walmart.ca, aliexpress.com, alibaba.com,\r\n\ttemu.com, shein.com, etsy.com, rakuten.co.jp, mercadolibre.com, mercadolivre.com.br, allegro.pl, allegro.cz,\r\n\tbol.com, kaufland.de, kaufland.cz, otto.de, zalando.com, zalando.de, asos.com, aboutyou.com, boohoo.com,\r\n\tprettylittlething.com, fashionnova.com, farfetch.com, net-a-porter.com, yoox.com, ssense.com, mytheresa.com,\r\n\thm.com, zara.com, bershka.com, pullandbear.com, stradivarius.com, uniqlo.com, gap.com, oldnavy.com, macys.com,\r\n\tnordstrom.com, bloomingdales.com, kohls.com, jcpenney.com, target.com, costco.com, samsclub.com, bestbuy.com,\r\n\tnewegg.com, bhphotovideo.com, microcenter.com, currys.co.uk, mediamarkt.de, saturn.de, alza.cz, datart.cz,\r\n\tplaneo.cz, smarty.cz, apple.com, samsung.com, dell.com, hp.com, lenovo.com, acer.com, asus.com, ikea.com,\r\n\twayfair.com, overstock.com, homedepot.com, lowes.com, leroymerlin.com, manomano.com, jysk.com, westelm.com,\r\n\tpotterybarn.com, crateandbarrel.com, cb2.com, article.com, maisonsdumonde.com, XXXLutz.com, nike.com,\r\n\tadidas.com, puma.com, reebok.com, underarmour.com, newbalance.com, footlocker.com, finishline.com,\r\n\tjdSports.com, decathlon.com, sportdirect.com, lululemon.com, gymshark.com, rei.com, dickssportinggoods.com,\r\n\tsephora.com, ulta.com, douglas.de, douglas.cz, notino.com, notino.cz, lookfantastic.com, cultbeauty.com,\r\n\tspacenk.com, boots.com, superdrug.com, iherb.com, stylevana.com, yesstyle.com, dermstore.com, kiehls.com,\r\n\tclinique.com, esteelauder.com, lorealparisusa.com, lego.com, mattel.com, hasbro.com, gamestop.com,\r\n\tplaystation.com, nintendo.com, ikea.cz, mall.cz, rohlik.cz, kosik.cz, heureka.cz, czc.cz, mironet.cz,\r\n\ttsbohemia.cz, okay.cz, lidl.cz, tesco.com, tesco.cz, sainsburys.co.uk, asda.com, marksandspencer.com,\r\n\tjohnlewis.com, argos.co.uk, very.co.uk, next.co.uk, elcorteingles.es, carrefour.fr, carrefour.es, auchan.fr,\r\n\tfnac.com, darty.com, boulanger.com, cdiscount.com, laredoute.fr, mediamarkt.es, pccomponentes.com, emag.ro,\r\n\temag.hu, emag.bg, olx.pl, wildberries.ru, ozon.ru, flipkart.com, myntra.com, ajio.com, meesho.com,\r\n\tsnapdeal.com, tatacliq.com, relianceDigital.in, croma.com, lazada.com, lazada.sg, lazada.co.th, lazada.com.my,\r\n\tshopee.sg, shopee.co.th, shopee.com.my, shopee.ph, shopee.vn, tokopedia.com, blibli.com, bukalapak.com,\r\n\tcoupang.com, gmarket.co.kr, 11st.co.kr, qoo10.com, jd.com, taobao.com, tmall.com, vip.com, suning.com,\r\n\tpinduoduo.com, mercadolibre.com.mx, mercadolibre.com.ar, mercadolibre.cl, mercadolibre.com.co, falabella.com,\r\n\tripley.com, americanas.com.br, magazineluiza.com.br, casasbahia.com.br, kabum.com.br, extra.com.br, noon.com,\r\n\tamazon.ae, namshi.com, jarir.com, extra.com, takealot.com, makro.co.za, theiconic.com.au, myer.com.au,\r\n\tdavidjones.com, jbhifi.com.au, harveynorman.com.au, catch.com.au, mightyape.co.nz",
								SubjectWords: "TemplateGeneralShoppingSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSocialMediaName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSocialMediaDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSocial),
								// socialMediaDomains
								FromAddress: $"\tfacebook.com, facebookmail.com, mail.instagram.com, instagram.com, x.com, twitter.com, tiktok.com,\r\n\tlinkedin.com, e.linkedin.com, reddit.com, redditmail.com, pinterest.com, threads.com, snapchat.com, quora.com,\r\n\tdiscord.com, twitch.tv"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSoftwareDevelopmentName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSoftwareDevelopmentDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDevelopment),
								// developmentSites
								FromAddress: $"\t*.atlassian.net, atlassian.com, notifications@github.com, GitLab.com, bitbucket.org, bitbucket.com,\r\n\tdev.azure.com, *.visualstudio.com, linear.app, linear.com, jetbrains.com, youtrack.cloud, circleci.com,\r\n\ttravis-ci.com, travis-ci.org, buildkite.com, sentry.io, bugsnag.com, grafana.com, grafana.net, amazonaws.com,\r\n\taws.amazon.com, azure-noreply@microsoft.com, googlecloud.com, docker.com, npmjs.com, npmjs.org, nuget.org,\r\n\tdocker.com, mongodb.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralNewsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralNewsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagNews),
								// newsSites
								FromAddress: $"\tbbc.com, bbc.co.uk, cnn.com, nytimes.com, theguardian.com, reuters.com, apnews.com, foxnews.com, nbcnews.com,\r\n\tcbsnews.com, abcnews.go.com, usatoday.com, washingtonpost.com, wsj.com, ft.com, bloomberg.com, forbes.com,\r\n\tbusinessinsider.com, economist.com, politico.com, axios.com, npr.org, pbs.org, newsweek.com, time.com,\r\n\thuffpost.com, thehill.com, nypost.com, latimes.com, chicagotribune.com, bostonglobe.com, sfchronicle.com,\r\n\tseattletimes.com, miamiherald.com, dallasnews.com, houstonchronicle.com, denverpost.com, startribune.com,\r\n\tcleveland.com, nj.com, oregonlive.com, slate.com, salon.com, vox.com, vice.com, theatlantic.com, newyorker.com,\r\n\tpropublica.org, cnbc.com, marketwatch.com, fortune.com, barrons.com, morningstar.com, investing.com,\r\n\taljazeera.com, france24.com, dw.com, euronews.com, news.sky.com, independent.co.uk, telegraph.co.uk,\r\n\tmirror.co.uk, dailymail.co.uk, thesun.co.uk, thetimes.com, standard.co.uk, express.co.uk, metro.co.uk, itv.com,\r\n\tchannel4.com, spectator.co.uk, newstatesman.com, scotsman.com, irishtimes.com, independent.ie, rte.ie,\r\n\tlemond.fr, lefigaro.fr, liberation.fr, lesechos.fr, franceinfo.fr, francetvinfo.fr, bfmtv.com, spiegel.de,\r\n\twelt.de, faz.net, sueddeutsche.de, zeit.de, tagesschau.de, handelsblatt.com, bild.de, n-tv.de, focus.de,\r\n\tstern.de, elpais.com, elmundo.es, abc.es, lavanguardia.com, elconfidencial.com, publico.es, rtve.es,\r\n\tcorriere.it, repubblica.it, lastampa.it, ilsole24ore.com, ansa.it, tgcom24.mediaset.it, rainews.it,\r\n\tadnkronos.com, politico.eu, brusselstimes.com, vrt.be, standaard.be, demorgen.be, hln.be, lecho.be, nrc.nl,\r\n\tvolkskrant.nl, telegraaf.nl, nos.nl, trouw.nl, ad.nl, nu.nl, orf.at, derstandard.at, diepresse.com, kurier.at,\r\n\tkrone.at, nzz.ch, tagesanzeiger.ch, blick.ch, srf.ch, letemps.ch, swissinfo.ch, dn.se, svd.se, aftonbladet.se,\r\n\texpressen.se, nrk.no, vg.no, aftenposten.no, dagbladet.no, dr.dk, politiken.dk, berlingske.dk, information.dk,\r\n\tyle.fi, hs.fi, iltalehti.fi, is.fi, wyborcza.pl, rp.pl, onet.pl, tvn24.pl, aktualne.cz, idnes.cz, novinky.cz,\r\n\tseznamzpravy.cz, denikn.cz, ct24.ceskatelevize.cz, hn.cz, sme.sk, aktuality.sk, dennikn.sk, pravda.sk,\r\n\tscmp.com, straitstimes.com, channelnewsasia.com, japantimes.co.jp, nikkei.com, asahi.com, mainichi.jp,\r\n\tyomiuri.co.jp, kyodonews.net, koreaherald.com, koreatimes.co.kr, chosun.com, joongang.co.kr,\r\n\thindustantimes.com, indianexpress.com, timesofindia.indiatimes.com, ndtv.com, indiatoday.in, thehindu.com,\r\n\tlivemint.com, economictimes.indiatimes.com, news18.com, firstpost.com, dawn.com, tribune.com.pk, geo.tv,\r\n\tthenews.com.pk, arabnews.com, thenationalnews.com, gulfnews.com, khaleejtimes.com, haaretz.com, jpost.com,\r\n\ttimesofisrael.com, smh.com.au, theaustralian.com.au, abc.net.au, news.com.au, theage.com.au, 9news.com.au,\r\n\t7news.com.au, nzherald.co.nz, stuff.co.nz, rnz.co.nz, globo.com, folha.uol.com.br, estadao.com.br,\r\n\toglobo.globo.com, clarin.com, lanacion.com.ar, infobae.com, eltiempo.com, eluniversal.com.mx, reforma.com,\r\n\tlatercera.com, emol.com, mercopress.com, cbc.ca, ctvnews.ca, globalnews.ca, theglobeandmail.com, thestar.com,\r\n\tnationalpost.com, lapresse.ca, ici.radio-canada.ca, iol.co.za, news24.com, timeslive.co.za,\r\n\tdailymaverick.co.za, nation.africa, standardmedia.co.ke, theeastafrican.co.ke, punchng.com, premiumtimesng.com,\r\n\tthisdaylive.com, vanguardngr.com, myjoyonline.com, graphic.com.gh, africanews.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralCollaborationName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralCollaborationDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCollab),
								// collaborationDomains
								FromAddress: $"\tslack.com, asana.com, trello.com, clickup.com, monday.com, notion.com, notion.so, atlassian.net,\r\n\tconfluence.com, miro.com, mural.co, basecamp.com, wrike.com, smartsheet.com, airtable.com, teamwork.com,\r\n\tzoho.com, meistertask.com, todoist.com, height.app, fibery.io, craft.do, coda.io, quip.com, dropbox.com,\r\n\tbox.com, loom.com, zoom.us, webex.com, mattermost.com, rocket.chat, twist.com, flock.com, chanty.com,\r\n\tryver.com, zulip.com, element.io, matrix.org, wire.com, discord.com, ringcentral.com, dialpad.com, goto.com,\r\n\t8x8.com, conceptboard.com, stormboard.com, proofhub.com, workfront.com, goodday.work, hive.com,\r\n\tntaskmanager.com, paymoapp.com, freedcamp.com, plaky.com, ora.pm, activecollab.com, redbooth.com, flow.team,\r\n\ttaskworld.com, projectmanager.com, project.co, teamworkprojects.com, ganttpro.com, instagantt.com, toggl.com,\r\n\tevernote.com, slite.com, tettra.com, guru.com, nuclino.com, outline.app, slab.com, getguru.com, wetransfer.com,\r\n\tsync.com, pcloud.com, egnyte.com, sharefile.com, huddle.com, dropmark.com, screenpal.com, riverside.fm,\r\n\tfireflies.ai, fellow.app, range.co, friday.app, kosyoffice.com, gather.town, spatial.chat, around.co, tldv.io,\r\n\tread.ai, grain.com, krisp.ai, supernormal.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSupportName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralSupportDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSupport),
								// supportPlatforms
								FromAddress: $"\tzendesk.com, zendesk.co.uk, freshdesk.com, freshservice.com, intercom.com, intercom.io, helpscout.com,\r\n\thelpscout.net, help.com, kayako.com, liveagent.com, qualityunit.com, gorgias.com, kustomer.com, gladly.com,\r\n\ttidio.com, crisp.chat, chatwoot.com, hiverhq.com, groovehq.com, reamaze.com, richpanel.com, edesk.com,\r\n\tdeskpro.com, happyfox.com, helpshift.com, spiceworks.com, sysaid.com, teamdynamix.com, invgate.com,\r\n\thalopsa.com, haloitsm.com, jitbit.com, visionhelpdesk.com, uvdesk.com, supportpal.com, osticket.com,\r\n\tuservoice.com, useresponse.com, desk365.io, helpdesk.com, livechat.com, chatbot.com, olark.com, purechat.com,\r\n\tjivochat.com, tawk.to, comm100.com, liveperson.com, acquire.io, respond.io, delightchat.io, ada.cx,\r\n\tforethought.ai, decagon.ai, certainly.io, yellow.ai, kore.ai, boost.ai, cognigy.com, poly.ai, mavenagi.com,\r\n\tcapacity.com, eesel.ai, eesel.app, kommunicate.io, verloop.io, verloop.com, revechat.com, chatra.io,\r\n\tsmartsupp.com, userlike.com, provide-support.com, helpspace.com, keeping.com, trengo.com, dixa.com,\r\n\tbabelforce.com, deskwoot.com",
								SubjectWords: "TemplateGeneralSupportSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralDesignName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGeneralDesignDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDesign),
								// designTools
								FromAddress: $"\tfigma.com, sketch.com, adobe.com, adobemail.com, canva.com, affinity.serif.com, serif.com, penpot.app,\r\n\tframer.com, axure.com, uxpin.com, balsamiq.com, mockplus.com, marvelapp.com, proto.io, protopie.io,\r\n\torigami.design, lunacy.app, icons8.com, vectr.com, coreldraw.com, corel.com, inkscape.org, gimp.org, krita.org,\r\n\tclipstudio.net, clipstudio.com, procreate.com, autodesk.com, sketchbook.com, concepts.app, linearty.com,\r\n\tlinearity.io, gravit.io, photopea.com, pixlr.com, befunky.com, fotor.com, picsart.com, photoroom.com,\r\n\tremove.bg, cleanup.pictures, clipdrop.co, pixelmator.com, captureone.com, dxo.com, topazlabs.com,\r\n\tluminarneo.com, skylum.com, zeplin.io, avocode.com, supernova.io, abstract.com, sympli.io, zeroheight.com,\r\n\tstorybook.js.org, maze.co, useberry.com, usertesting.com, optimalworkshop.com, lookback.com, hotjar.com,\r\n\tusabilityhub.com, lyssna.com, whimsical.com, miro.com, mural.co, overflow.io, flowmapp.com, octopus.do,\r\n\tslickplan.com, mockflow.com, wireframe.cc, moqups.com, justinmind.com, principleformac.com, flinto.com,\r\n\tlottiefiles.com, rive.app, spline.design, blender.org, maxon.net, cinema4d.com, chaos.com, sketchup.com,\r\n\trhino3d.com, shapr3d.com, gravitysketch.com, vectary.com, freepik.com, flaticon.com, thenounproject.com,\r\n\ticonscout.com, iconfinder.com, envato.com, elements.envato.com, creativefabrica.com, creativemarket.com,\r\n\tshutterstock.com, istockphoto.com, gettyimages.com, unsplash.com, pexels.com, pixabay.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionProductivity,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityLargeAttachmentsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityLargeAttachmentsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagLarge),
								null, null, null, false, false, false, true,
								5 * 1024),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityCCOnlyName,
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityCCOnlyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCC),
								CcActive: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityHighImportanceName,
								RenriVel.Resources.UI.RulesLibrary.TemplateProductivityHighImportanceDescription,
								Pin,
								HighPriorityActive: true)
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionPeople,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleVIPContactsName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleVIPContactsDescription,
								Pin, CheckMultipleItems: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleTeamName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleTeamDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTeam),
								CheckMultipleItems: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleFamilyName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleFamilyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFamily),
								CheckMultipleItems: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleFriendsName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleFriendsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFriends),
								CheckMultipleItems: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleInternalName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleInternalDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagInternal),
								CheckMultipleItems: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleExternalName,
								RenriVel.Resources.UI.RulesLibrary.TemplatePeopleExternalDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagExternal),
								CheckMultipleItems: true)
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionCalendar,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMeetingInvitesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMeetingInvitesDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagInvite),
								HasCalendarInvite: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMeetingUpdatesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMeetingUpdatesDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagMeetingUpdates),
								SubjectWords: "TemplateCalendarMeetingUpdatesSubjectWords",
								HasCalendarInvite: true),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarCalendlyName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarCalendlyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCalendly),
								FromAddress: "Calendly.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMicrosoftBookingsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarMicrosoftBookingsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagMSBookings),
								SubjectWords: "TemplateCalendarMicrosoftBookingsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarGoogleCalendarName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarGoogleCalendarDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagGoogleCalendar),
								HeaderName: "Sender:calendar-notification@google.com, Sender:@calendar-server.bounces.google.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarDoodleName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCalendarDoodleDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDoodle),
								FromAddress: "doodle.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionFinance,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceInvoicesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceInvoicesDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagInvoice),
								FromAddress: "invoice@, billing@",
								SubjectWords: "TemplateFinanceInvoicesSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceReceiptsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceReceiptsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagReceipt),
								FromAddress: "receipt@, receipts@",
								SubjectWords: "TemplateFinanceReceiptsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceBankName,
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceBankDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagBank),
								FromAddress: $"\tchase.com, bankofamerica.com, wellsfargo.com, citi.com, capitalone.com, usbank.com, pnc.com, truist.com,\r\n\tcitizensbank.com, huntington.com, regions.com, fifththird.com, key.com, firstcitizens.com, ally.com,\r\n\tsynchrony.com, discover.com, americanexpress.com, goldmansachs.com, morganstanley.com, barclays.co.uk,\r\n\thsbc.co.uk, lloydsbank.com, natwest.com, santander.co.uk, halifax.co.uk, nationwide.co.uk, monzo.com,\r\n\tstarlingbank.com, revolut.com, wise.com, n26.com, ing.com, db.com, commerzbank.com, bnpparibas.com,\r\n\tcredit-agricole.com, societegenerale.com, groupebpce.com, creditmutuel.fr, unicredit.eu, intesasanpaolo.com,\r\n\tsantander.com, bbva.com, caixabank.com, abnamro.nl, rabobank.nl, kbc.com, erste.com, raiffeisen.at, ubs.com,\r\n\tpostfinance.ch, nordea.com, seb.se, handelsbanken.se, swedbank.com, danske.bank, dnb.no, op.fi,\r\n\trbcroyalbank.com, td.com, bmo.com, scotiabank.com, cibc.com, nationalbank.ca, commbank.com.au, westpac.com.au,\r\n\tnab.com.au, anz.com.au, macquarie.com, dbs.com, ocbc.com, uobgroup.com, hsbc.com, sc.com, mufg.jp, smbc.co.jp,\r\n\tmizuhobank.com, japanpost.jp, nomura.com, icbc.com.cn, abchina.com, ccb.com, boc.cn, psbc.com, bankcomm.com,\r\n\tcmbchina.com, citicbank.com, spdb.com.cn, shinhan.com, kbstar.com, wooribank.com, hana1q.com, maybank.com,\r\n\tcimb.com, icicibank.com, hdfcbank.com, axisbank.com, sbi.co.in, rb.cz, csas.cz, csob.cz, kb.cz, airbank.cz,\r\n\tfio.cz, moneta.cz, mbank.cz, partnersbanka.cz"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceOrdersName,
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceOrdersDescription,
								Flag,
								SubjectWords: "TemplateFinanceOrdersSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceTaxesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateFinanceTaxesDescription,
								Flag,
								SubjectWords: "TemplateFinanceTaxesSubjectWords")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionShopping,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingAmazonName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingAmazonDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAmazon),
								FromAddress: "amazon.com, amazon.de, amazon.co.uk, amazon.fr, amazon.it, amazon.es, amazon.ca, amazon.co.jp, amazon.com.au"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingEBayName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingEBayDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagEBay),
								FromAddress: "ebay.com, ebay.de, ebay.co.uk, ebay.fr, ebay.it, ebay.es, ebay.ca, ebay.com.au"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingWalmartName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingWalmartDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagWalmart),
								FromAddress: "walmart.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingAlibabaName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingAlibabaDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAlibaba),
								FromAddress: "alibaba.com, aliexpress.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingEtsyName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingEtsyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagEtsy),
								FromAddress: "etsy.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingIKEAName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingIKEADescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagIKEA),
								FromAddress: "ikea.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingTargetName,
								RenriVel.Resources.UI.RulesLibrary.TemplateShoppingTargetDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTarget),
								FromAddress: "target.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionTravel,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelFlightsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelFlightsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFlight),
								FromAddress: $"\tlufthansa.com, swiss.com, austrian.com, brusselsairlines.com, klm.com, airfrance.com, transavia.com,\r\n\tbritishairways.com, ba.com, ryanair.com, easyjet.com, wizzair.com, emirates.com, qatarairways.com, etihad.com,\r\n\tturkishairlines.com, singaporeair.com, united.com, aa.com, americanairlines.com, kiwi.com, skyscanner.com,\r\n\tskyscanner.net, going.com, airhelp.com, delta.com, southwest.com, alaskaair.com, jetblue.com, aircanada.ca,\r\n\tfinnair.com, norwegian.com, sas.dk, flysas.com, lot.com, tap.pt, iberia.com, vueling.com, aerlingus.com,\r\n\tvirginatlantic.com, condor.com, discover-airlines.com, airchina.com, ana.co.jp, jal.co.jp, cathaypacific.com",
								SubjectWords: "TemplateTravelFlightsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelHotelsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelHotelsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagHotel),
								FromAddress: $"\tmarriott.com, hilton.com, hyatt.com, ihg.com, accor.com, radissonhotels.com, choicehotels.com,\r\n\twyndhamhotels.com, bestwestern.com, fourseasons.com, mandarinoriental.com, peninsula.com, rosewoodhotels.com,\r\n\taman.com, oneandonlyresorts.com, belmond.com, dorchestercollection.com, langhamhotels.com, shangri-la.com,\r\n\tkempinski.com, fairmont.com, raffles.com, sofitel.com, mgallery.com, pullmanhotels.com, swissotel.com,\r\n\tmovenpick.com, novotel.com, mercure.com, ibis.com, hotelindigo.com, crowneplaza.com, holidayinn.com,\r\n\tintercontinental.com, kimptonhotels.com, hiexpress.com, hhonors.com, hampton.com, doubletree.com,\r\n\tembassy-suites.com, homewood-suites.com, home2suites.com, waldorfastoria.com, conradhotels.com,\r\n\tcuriocollection.com, graduatehotels.com, ritzcarlton.com, stregis.com, sheraton.com, westin.com, whotels.com,\r\n\tlemeridien.com, renaissancehotels.com, courtyard.com, residenceinn.com, springhillsuites.com,\r\n\tfairfield.marriott.com, moxyhotels.com, editionhotels.com, alofthotels.com, elementhotels.com,\r\n\tautograph-hotels.marriott.com, jwmarriott.com, parkhyatt.com, grandhyatt.com, regency.hyatt.com, andaz.com,\r\n\tthompsonhotels.com, jdvhotels.com, destinationhotels.com, trivago.com, hotels.com, hostelworld.com, vrbo.com,\r\n\thotelplanner.com, hoteltonight.com, hotelbeds.com, travelodge.com, premierinn.com, easyhotel.com,\r\n\tmotel-one.com, citizenm.com, nh-hotels.com, minorhotels.com, melia.com, barcelo.com, riu.com,\r\n\tpalladiumhotelgroup.com, iberostar.com, h10hotels.com, leonardo-hotels.com, scandichotels.com,\r\n\tnordicchoicehotels.com, strawberryhotels.com, sokoshotels.fi, dorint.com, maritim.com, aohostels.com,\r\n\tmeininger-hotels.com, pentahotels.com, hotelbb.com, campanile.com, premiereclasse.com, louvre-hotels.com,\r\n\tjumeirah.com, rotana.com, millenniumhotels.com, tajhotels.com, oberoihotels.com, itchotels.com, leela.com,\r\n\tbanyantree.com, anantara.com, dusit.com, centarahotelsresorts.com, panpacific.com, parkroyalhotels.com,\r\n\tcapellahotels.com, okura-nikko.com, princehotels.com, toyoko-inn.com, apa.co.jp, hoshinoresorts.com,\r\n\tlottehotel.com, shillahotels.com",
								SubjectWords: "TemplateTravelHotelsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelCarRentalName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelCarRentalDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCarRental),
								FromAddress: $"\thertz.com, avis.com, budget.com, enterprise.com, nationalcar.com, alamo.com, sixt.com, europcar.com,\r\n\tdollar.com, thrifty.com, paylesscar.com, aceRentacar.com, foxrentacar.com, advantage.com, greenmotion.com,\r\n\teasirent.com, rentacar.com, rentcars.com, rentalcars.com, economybookings.com, discovercars.com,\r\n\tautoeurope.com, sunnycars.com, recordrentacar.com, centauro.net, goldcar.es, okmobility.com, locauto.it,\r\n\tmaggiore.it, Sicilybycar.it, rentacar.fr, u-save.com",
								SubjectWords: "TemplateTravelCarRentalSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelTrainTicketsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelTrainTicketsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTrains),
								FromAddress: $"\tamtrak.com, eurostar.com, thetrainline.com, bahn.de, oebb.at, sncf-connect.com, sncf.com, trenitalia.com,\r\n\titalotreno.com, renfe.com, sbb.ch, cd.cz, regiojet.com, leoexpress.com, ns.nl, nsinternational.com,\r\n\tbelgiantrain.be, b-europe.com, dsb.dk, sj.se, vy.no, vr.fi, pkp.pl, intercity.pl, mavcsoport.hu, zssk.sk,\r\n\tcp.pt, iryo.eu, ouigo.com, thalys.com, trenord.it, gwr.com, lner.co.uk, avantiwestcoast.co.uk,\r\n\tsoutheasternrailway.co.uk, nationalrail.co.uk, viaRail.ca",
								SubjectWords: "TemplateTravelTrainTicketsSubjectWords"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelUberName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelUberDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagUber),
								FromAddress: "uber.com, ubermail.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelCarSharingName,
								RenriVel.Resources.UI.RulesLibrary.TemplateTravelCarSharingDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCarSharing),
								FromAddress: $"\tfree2move.com, share-now.com, miles-mobility.com, zipcar.com, getaround.com, cambio-carsharing.de,\r\n\tstadtmobil.de, teilauto.net, book-n-drive.de, mobility.ch, communauto.com, citiz.coop, cambio.be,\r\n\tgreenmobility.com, kinto-mobility.eu, kinto-join.it, enjoy.eni.com, sharenow.com, bolt.eu, wible.es, zity.eco,\r\n\tgetmancar.com, anytimecarsharing.com",
								SubjectWords: "TemplateTravelCarSharingSubjectWords")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionSocialMedia,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaFacebookName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaFacebookDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFacebook),
								FromAddress: "facebookmail.com, facebook.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaInstagramName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaInstagramDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagInstagram),
								FromAddress: "mail.instagram.com, instagram.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaXName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaXDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagX),
								FromAddress: "x.com, e.x.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaTikTokName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaTikTokDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTikTok),
								FromAddress: "tiktok.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaLinkedInName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaLinkedInDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagLinkedIn),
								FromAddress: "linkedin.com, e.linkedin.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaRedditName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaRedditDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagReddit),
								FromAddress: "reddit.com, redditmail.com, redditforcommunity.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaPinterestName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaPinterestDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagPinterest),
								FromAddress: "pinterest.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaThreadsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaThreadsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagThreads),
								FromAddress: "threads.net"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaSnapchatName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaSnapchatDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSnapchat),
								FromAddress: "snapchat.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaQuoraName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaQuoraDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagQuora),
								FromAddress: "quora.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaDiscordName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaDiscordDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDiscord),
								FromAddress: "m.discord.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaTwitchName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSocialMediaTwitchDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTwitch),
								FromAddress: "twitch.tv")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionSoftwareDevelopment,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentJiraName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentJiraDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagJira),
								FromAddress: "jira@*.atlassian.net"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentGitHubName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentGitHubDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagGitHub),
								FromAddress: "notifications@github.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentGitLabName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentGitLabDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagGitLab),
								FromAddress: "gitlab.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentAzureDevOpsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSoftwareDevelopmentAzureDevOpsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAzure),
								FromAddress: "dev.azure.com, visualstudio.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionCollaboration,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationAsanaName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationAsanaDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAsana),
								FromAddress: "asana.com, mail.asana.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationTrelloName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationTrelloDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTrello),
								FromAddress: "trello.com, atlassian.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationClickUpName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationClickUpDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagClickUp),
								FromAddress: "clickup.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationMondayComName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationMondayComDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagMonday),
								FromAddress: "notifications@monday.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationSlackName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationSlackDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSlack),
								FromAddress: "slack.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationMicrosoftTeamsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationMicrosoftTeamsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagMSTeams),
								FromAddress: "teams.mail.microsoft"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationNotionName,
								RenriVel.Resources.UI.RulesLibrary.TemplateCollaborationNotionDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagNotion),
								FromAddress: "notion.com, notion.so")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionSupport,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportZendeskName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportZendeskDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagZendesk),
								FromAddress: "zendesk.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportFreshdeskName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportFreshdeskDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFreshdesk),
								FromAddress: "freshdesk.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportIntercomName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportIntercomDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagIntercom),
								FromAddress: "intercom.com, intercom-mail.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportHelpcomName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportHelpcomDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagHelpcom),
								FromAddress: "help.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportHelpscoutName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportHelpscoutDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagHelpscout),
								FromAddress: "helpscout.com, helpscout.net"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportKayakoName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSupportKayakoDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagKayako),
								FromAddress: "kayako.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionGraphicalDesign,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignFigmaName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignFigmaDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagFigma),
								FromAddress: "@figma.com, no-reply@email.figma.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignCanvaName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignCanvaDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCanva),
								FromAddress: "@account.canva.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignAdobeName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignAdobeDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAdobe),
								FromAddress: "mail@mail.adobe.com, mail@e.adobe.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignSketchName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignSketchDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSketch),
								FromAddress: "@sketch.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignAffinityName,
								RenriVel.Resources.UI.RulesLibrary.TemplateGraphicalDesignAffinityDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagAffinity),
								FromAddress: "affinity.serif.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionMedia,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBBCName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBBCDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagBBC),
								FromAddress: "bbc.com, bbc.co.uk",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaCNNName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaCNNDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagCNN),
								FromAddress: $"cnn.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheNewYorkTimesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheNewYorkTimesDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagNewYorkTimes),
								FromAddress: $"nytimes.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaReutersName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaReutersDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagReuters),
								FromAddress: $"reuters.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheGuardianName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheGuardianDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTheGuardian),
								FromAddress: $"theguardian.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheWashingtonPostName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheWashingtonPostDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagWashingtonPost),
								FromAddress: $"washingtonpost.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheWallStreetJournalName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheWallStreetJournalDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagWallStreetJournal),
								FromAddress: $"wsj.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBloombergName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBloombergDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagBloomberg),
								FromAddress: $"bloomberg.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaForbesName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaForbesDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagForbes),
								FromAddress: $"forbes.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheEconomistName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaTheEconomistDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagTheEconomist),
								FromAddress: $"economist.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaPoliticoName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaPoliticoDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagPolitico),
								FromAddress: $"politico.com, politico.eu",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaEuronewsName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaEuronewsDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagEuronews),
								FromAddress: $"euronews.com",
								HeaderName: $"List-Unsubscribe:, List-ID:"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBusinessInsiderName,
								RenriVel.Resources.UI.RulesLibrary.TemplateMediaBusinessInsiderDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagBusinessInsider),
								FromAddress: $"businessinsider.com",
								HeaderName: $"List-Unsubscribe:, List-ID:")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionDocumentSigning,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningDocusignName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningDocusignDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDocusign),
								FromAddress: "docusign.net, docusign.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSignaturelyName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSignaturelyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSignaturely),
								FromAddress: "signaturely.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSignNowName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSignNowDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSignNow),
								FromAddress: "signnow.com, airslate.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningDropboxSignName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningDropboxSignDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDropboxSign),
								FromAddress: "sign.dropbox.com, hellosign.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningPandaDocName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningPandaDocDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagPandaDoc),
								FromAddress: "pandadoc.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSigneasyName,
								RenriVel.Resources.UI.RulesLibrary.TemplateDocumentSigningSigneasyDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSigneasy),
								FromAddress: "signeasy.com")
						]),
					new RuleLibraryGroupDefinition(
						RenriVel.Resources.UI.RulesLibrary.SectionSales,
						[
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesSalesforceName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesSalesforceDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagSalesforce),
								FromAddress: "salesforce.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesZohoName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesZohoDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagZoho),
								FromAddress: "zoho.com, zohocorp.com, zohocrm.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesHubspotName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesHubspotDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagHubspot),
								FromAddress: "hubspot.com, hubspotemail.net"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesPipedriveName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesPipedriveDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagPipedrive),
								FromAddress: "pipedrive.com, pipedrivemail.com"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesGongName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesGongDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagGong),
								FromAddress: "gong.io"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesChorusName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesChorusDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagChorus),
								FromAddress: "chorus.ai"),
							new RuleLibraryTemplateDefinition(
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesDocsendName,
								RenriVel.Resources.UI.RulesLibrary.TemplateSalesDocsendDescription,
								AddTag(RenriVel.Resources.UI.RulesLibrary.TagDocsend),
								FromAddress: "docsend.com")
						])
				];
			}
		}

		/// <summary>
		/// Creates the action that tags matching mail, carrying the tag text to show. Every call
		/// site passes one of the Tag* resource strings, so the tag follows the resource text read
		/// when Groups is built. The result is a new object on each call and is not cached.
		/// </summary>
		private static RuleLibraryActionDefinition AddTag(string displayName)
		{
			// The target-typed new builds a RuleLibraryActionDefinition from the action kind and
			// the display name, in that order. This is the only helper of the three that passes a
			// non-null name.
			return new(RuleLibraryActionType.AddTag, displayName);
		}

		/// <summary>
		/// A property, not a field, so each read builds a new action object and templates never
		/// share one instance. It is used by the orders and taxes templates, which combine it with
		/// subject words only.
		/// </summary>
		private static RuleLibraryActionDefinition Flag
		{
			// The display name is null because a flag action carries no tag text, unlike AddTag.
			get { return new(RuleLibraryActionType.Flag, null); }
		}

		/// <summary>
		/// Built fresh on each read, like Flag. It is used by the high-importance template and the
		/// VIP-contacts template; VIP contacts pairs it with CheckMultipleItems instead of sender
		/// patterns.
		/// </summary>
		private static RuleLibraryActionDefinition Pin
		{
			// The display name is null because pinning needs no label.
			get { return new(RuleLibraryActionType.Pin, null); }
		}
	}
}

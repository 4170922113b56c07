/*
 * Translates text between two languages in two web requests, with English in the middle. The
 * constructor builds a "source|en" pair and an "en|destination" pair and picks a code page number
 * from the destination code. TranslateText sends the text with the first pair and cuts the
 * translation out of the returned page. It sends that English text with the second pair and cuts
 * the final translation out the same way. The static getters return the language codes the
 * constructor compares against.
 */
using System;
using System.Text;
using System.Net;

namespace GoogleTranslatorAPI
{
    public class GoogleTransAPI
    {

        /// <summary>
        /// Pair for the first request, built by the constructor; source "fr" gives "fr|en".
        /// </summary>
        string LangPair1;
        /// <summary>
        /// Pair for the second request; destination "de" gives "en|de".
        /// </summary>
        string LangPair2;
        /// <summary>
        /// Base query for the first request; TranslateText appends the text and pair parameters
        /// after it with "&amp;".
        /// </summary>
        string Url = "http://www.google.com/translate_t?hl=en&ie=utf-8";
        string Url2 = "http://www.google.com/translate_t?hl=en&ie=utf-8";
        /// <summary>
        /// Code page number chosen from the destination language; it decodes both downloaded pages,
        /// not just the second.
        /// </summary>
        int Encoding;


        /// <summary>
        /// Neither argument is checked. The source code only builds LangPair1 and never affects the
        /// encoding. A source of "en" gives the pair "en|en".
        /// </summary>
        public GoogleTransAPI(string SourceLanguage,string DistinationLanguage)
        {

            LangPair1 = SourceLanguage + "|en";
            LangPair2 = "en|" + DistinationLanguage;
            //28591	ISO-8859-1	I.S.O.	Western European (ISO)	iso-8859-1	Latin-1
            //28605	ISO-8859-15	I.S.O	Latin 9 (ISO)	iso-8859-15	Latin-9	Latin 0

            switch (DistinationLanguage)
            {
                // String switch cases match exactly and are case-sensitive, so "ZH-CN" or "Ar"
                // falls to the default.
                case "ar":
                    {
                        Encoding = 28596;//'ISO-8859-6 Arabic
                        break;
                    }
                case "bg":
                    {
                        Encoding = 28595;//ISO-8859-5
                        break;
                    }
                case "zh-CN":
                    {
                        Encoding = 50227;//'50227	x-cp50227
                        break;
                    }
                // Both Chinese codes get the same code page.
                case "zh-TW":
                    {
                        Encoding = 50227;
                        break;
                    }
                case "hr":
                    {
                        Encoding = 28592;//ISO-8859-2       
                        break;
                    }
                case "cs":
                    {
                        Encoding = 28592;//ISO-8859-2
                        break;
                    }
                case "da":
                    {
                        Encoding = 28591;//ISO-8859-1
                        break;
                    }
                case "nl":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "fi":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "de":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "el":
                    {

                        Encoding = 28597;
                        break;
                    }
                case "pl":
                    {
                        Encoding = 28592;
                        break;
                    }
                case "it":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "ja":
                    {
                        Encoding = 932;
                        break;
                    }
                case "ko":
                    {
                        Encoding = 50225;
                        break;
                    }
                case "no":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "pt":
                    {
                        Encoding = 28591;
                        break;
                    }
                case "ro":
                    {
                        Encoding = 28592;
                        break;
                    }
                case "ru":
                    {
                        Encoding = 28595;
                        break;
                    }
                // Codes with no case of their own take this value, including those returned by
                // GetFrenchString, GetSpanishString, GetSwedishString, GetHindiString and
                // GetEnglishString.
                default:
                    {
                        Encoding = 28605;
                        break;
                    }

            }

        }
        /// <summary>
        /// A null argument is sent as empty text. Both downloads block, and any exception from
        /// WebClient reaches the caller.
        /// </summary>
        public string TranslateText(string TextToTranslate)
        {
            // EscapeDataString percent-encodes the text, so characters such as "&" or "=" cannot
            // end the text parameter early. The pair is appended unescaped.
            string requestUrl = this.Url + "&text=" + Uri.EscapeDataString(TextToTranslate ?? string.Empty) + "&langpair=" + this.LangPair1;

            using WebClient myWebClient = new WebClient();
            // The provider makes numbered code pages such as these available to GetEncoding on
            // runtimes that do not include them by default. It is registered on every call, before
            // the lookup.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // The bare name Encoding here is the int field, which is why the System.Text type is
            // written out in full.
            myWebClient.Encoding = System.Text.Encoding.GetEncoding(Encoding);

            // If the marker starts at index 100, the cut below starts at index 124.
            string TranslatedToEnglish = myWebClient.DownloadString(requestUrl);
            // The 24 characters skipped are the 13-character "id=result_box" marker plus the 11
            // characters of markup after it. A page without the marker, or without a "</div"
            // after it, holds no translation and fails like an unreadable response.
            if (TranslatedToEnglish.IndexOf("id=result_box") < 0) throw new WebException("The translation page holds no id=result_box.");
            TranslatedToEnglish = TranslatedToEnglish.Substring(TranslatedToEnglish.IndexOf("id=result_box") + 24);
            // Keeps text up to the first "</div" after the marker.
            if (TranslatedToEnglish.IndexOf("</div") < 0) throw new WebException("The translation page holds no </div after id=result_box.");
            // Only text before the first "</div" is kept, so any other tags inside it stay in the
            // result. HtmlDecode turns entities such as "&amp;" back into characters.
            TranslatedToEnglish = WebUtility.HtmlDecode(TranslatedToEnglish.Substring(0, TranslatedToEnglish.IndexOf("</div")));

            // The intermediate text is sent decoded from the page's HTML entities.
            string requestUrl2 = this.Url2 + "&text=" + Uri.EscapeDataString(TranslatedToEnglish) + "&langpair=" + this.LangPair2;
            // The same client is reused, so the second page is decoded with the same code page.
            string RealTranslation = myWebClient.DownloadString(requestUrl2);
            // These are the same marker checks and cuts as the first pass, applied to the
            // destination-language page.
            if (RealTranslation.IndexOf("id=result_box") < 0) throw new WebException("The translation page holds no id=result_box.");
            RealTranslation = RealTranslation.Substring(RealTranslation.IndexOf("id=result_box") + 24);
            if (RealTranslation.IndexOf("</div") < 0) throw new WebException("The translation page holds no </div after id=result_box.");
            RealTranslation = WebUtility.HtmlDecode(RealTranslation.Substring(0, RealTranslation.IndexOf("</div")));
            // The result is entity-decoded text from the second page.
            return RealTranslation;
        }
        /// <summary>
        /// These getters return the exact strings the constructor's switch compares.
        /// </summary>
        public static string GetArabicString() { return "ar"; }
        public static string GetBulgarianString() { return "bg"; }
        public static string GetSimplifiedChineseString() { return "zh-CN"; }
        public static string GetTraditionalChineseString() { return "zh-TW"; }
        public static string GetCroatianString() { return "hr"; }
        public static string GetCzechString() { return "cs"; }
        public static string GetDanishString() { return "da"; }
        public static string GetDutchString() { return "nl"; }
        /// <summary>
        /// As a source this gives "en|en" for the first pass. As a destination it gets the default
        /// code page.
        /// </summary>
        public static string GetEnglishString() { return "en"; }
        public static string GetFinnishString() { return "fi"; }
        public static string GetFrenchString() { return "fr"; }
        public static string GetGermanString() { return "de"; }
        public static string GetGreekString() { return "el"; }
        public static string GetHindiString() { return "hi"; }
        public static string GetItalianString() { return "it"; }
        public static string GetJapaneseString() { return "ja"; }
        public static string GetKoreanString() { return "ko"; }
        public static string GetNorwegianString() { return "no"; }
        public static string GetPolishString() { return "pl"; }
        public static string GetPortugueseString() { return "pt"; }
        public static string GetRomanianString() { return "ro"; }
        public static string GetRussianString() { return "ru"; }
        public static string GetSpanishString() { return "es"; }
        public static string GetSwedishString() { return "sv"; }
    }
}

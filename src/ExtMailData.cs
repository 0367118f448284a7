/*
 * Turns encoded mail strings into display text, using a table of keyed text templates that is
 * loaded when first needed. The three extension methods pass a mail's title, content or sender
 * text to one compiler, which splits the string on commas. A lone token is a template key. Several
 * tokens are a template key followed by parameters that fill the template's placeholders. A failed
 * lookup returns the sentinel "-1", and input also uses "-1" to mean "no template". The table is a
 * static cache shared by every call and reloaded while it is empty.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System;

public static class ExtMailData
{
    /// <summary>
    /// Returned on failure, and also accepted as the leading key, meaning the parameters are joined
    /// without a template.
    /// </summary>
    private const string MailCompileErrorContent = "-1";

    static List<MailContextData> mailContextList;
    static Dictionary<string, int> ewm;
    public static string titleCompile(this Packet.Mail mail)
    {
        return MailContentCompile(mail.title);
    }
    public static string contentCompile(this Packet.Mail mail)
    {
        return MailContentCompile(mail.content);
    }
    public static string fromTextCompile(this Packet.Mail mail)
    {
        return MailContentCompile(mail.fromText);
    }

    private static string MailContentCompile(string content)
    {
        // 建立Mail文字表
        if (mailContextList == null || mailContextList.Count==0)
        {
            mailContextList = TeldatiaModuleManager.dataModule.LoadSourceData<MailContextData>().ToList();
        }
        if(mailContextList.Count == 0)
        {
            return MailCompileErrorContent;
        }
        
        // Example: "5,value_100,itemName_30" splits into key "5" plus two parameters.
        string[] contentArray = content.Split(',');
        if (contentArray.Length > 0)
        {
            if (contentArray.Length > 1)
            {
                #region 多參數編譯
                // 第一個參數是FirstContent編號
                string firstContentKey = contentArray[0];
                contentArray = contentArray.Where(x => x != contentArray[0]).ToArray();
                string[] mixContent = new string[contentArray.Length];
                for (int i = 0;i < contentArray.Length;i++)
                {
                    // Each parameter must be exactly type_payload. "value_100" gives "100" as is,
                    // "itemName_30" gives the name of item 30, and an unknown type puts "-1" in
                    // that slot. A token with no underscore, or with more than one, aborts the
                    // whole compile with "-1".
                    string[] typeArray = contentArray[i].Split('_');
                    if(typeArray.Length == 2)
                    {
                        switch (typeArray[0])
                        {
                            case "value":
                                mixContent[i] = typeArray[1];
                                break;
                            case "itemName":
                                long itemId;
                                long.TryParse(typeArray[1], out itemId);
                                string itemName = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId).name;
                                mixContent[i] = itemName;
                                break;
                            default:
                                mixContent[i] = MailCompileErrorContent;
                                break;
                        }
                    }
                    else
                    {
                        return MailCompileErrorContent;
                    }

                }
                if (firstContentKey != MailCompileErrorContent)
                {
                    int firstContentInt = -1;
                    int.TryParse(firstContentKey, out firstContentInt);
                    // FirstOrDefault returns null for an unknown key, which compiles to "-1".
                    MailContextData formatData = mailContextList.FirstOrDefault(x => x.key == firstContentInt);
                    if (formatData == null)
                    {
                        return MailCompileErrorContent;
                    }
                    // For key 5, each {n} placeholder in its template takes parameter n. In the
                    // example, {0} becomes "100" and {1} the item name. A placeholder beyond the
                    // parameter count makes string.Format throw.
                    string formatString = formatData.value;
                    return string.Format(formatString, mixContent);


                }
                else
                {
                    // Key "-1" skips the table and joins the parameters with no separator, so
                    // "-1,value_a,value_b" gives "ab".
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < mixContent.Length; i++)
                    {
                        sb.Append(mixContent[i]);
                    }
                    return sb.ToString();
                }
                #endregion
            }
            else
            {
                // A single token returns the stored template text itself, with no formatting.
                if (contentArray[0] != MailCompileErrorContent)
                {
                    int firstContentInt = -1;
                    int.TryParse(contentArray[0], out firstContentInt);
                    MailContextData firstData = mailContextList.FirstOrDefault(x => x.key == firstContentInt);
                    if (firstData == null)
                    {
                        return MailCompileErrorContent;
                    }
                    return firstData.value;
                }
                else
                {

                    return MailCompileErrorContent;
                }
            }


        }
        return MailCompileErrorContent;



    }



}

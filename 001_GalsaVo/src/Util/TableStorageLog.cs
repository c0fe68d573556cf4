/*
 * Writes TableLog entries to the Azure Table Storage table "romalogs". Each SaveLog call
 * reconnects from scratch: it parses the connection string, creates a client and makes sure the
 * table exists, then runs an InsertOrMerge. It returns true only for HTTP 204, and returns false
 * when any step throws, because the exception is swallowed.
 */
using GalsaVo.Model;
using GalsaVo.Shared;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class TableStorageLog
    {
        private const string StorageAccountConnectionString = "DefaultEndpointsProtocol=https;AccountName=<account-name>;AccountKey=<account-key>;EndpointSuffix=core.windows.net";
        private const string LogsTableName = "romalogs";

        private static CloudStorageAccount cloudStorageAccount;
        private static CloudTableClient tableClient;
        /// <summary>
        /// These static fields are reassigned on every ConnectToTable call, which must run before
        /// songsTable is used.
        /// </summary>
        private static CloudTable songsTable;

        private static async Task ConnectToTable()
        {
            cloudStorageAccount = CloudStorageAccount.Parse(StorageAccountConnectionString);
            tableClient = cloudStorageAccount.CreateCloudTableClient();
            songsTable = tableClient.GetTableReference(LogsTableName);
            await songsTable.CreateIfNotExistsAsync();
        }

        public static async Task<bool> SaveLog(TableLog log)
        {
            try
            {
                await ConnectToTable();
                TableOperation tableOperations = TableOperation.InsertOrMerge(log);
                var response = await songsTable.ExecuteAsync(tableOperations);
                return response.HttpStatusCode == 204;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    public class TableLog : TableEntity
    {
        /// <summary>
        /// The partition key is the runtime platform name and the row key is a new GUID, so each
        /// instance becomes a new row and InsertOrMerge in practice inserts.
        /// </summary>
        public TableLog() : base(Device.RuntimePlatform, Guid.NewGuid().ToString())
        {

        }

        public string Url { get; set; }
        public string Message { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
    }
}

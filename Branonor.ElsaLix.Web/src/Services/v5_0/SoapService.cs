/*
 * Serves the data-sync system endpoints of the SOAP service: reading one or all registered
 * systems, creating or updating a system, recording the outcome of a sync run, and writing an
 * event entry. Every method first checks IsAuthenticated and throws a SessionNotAuthenticated
 * fault if it is false, while create and update also require IsSystemAdmin. Each call builds its
 * own DataMappingManager. Stored entities are copied into RemoteDataSyncSystem transfer objects by
 * PopulationFunctions, and incoming values are copied back onto stored entities by
 * UpdateFunctions. Most methods log entry and exit and flush the logger before they return or
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        // Private variables used by the remote methods
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::";

        /// <summary>
        /// Returns a transfer object even when no system has the given id: if the manager returns
        /// null, the new RemoteDataSyncSystem is returned with its default values, so a null result
        /// never signals a missing id. Only authentication is checked, not administrator rights.
        /// </summary>
        public RemoteDataSyncSystem DataSyncSystem_RetrieveById(int dataSyncSystemId) {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                // The fault is thrown before the try block, so it reaches the caller as created
                // here and never passes through ConvertExceptions; the exit event is logged first
                // so every entry log has a matching exit.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // This try has no separate FaultException catch, so every exception from the lookup or
            // the population step is logged as an error and handed to ConvertExceptions.
            try
            {
                //Instantiate the data mappings business object
                DataMappingManager dataMappingManager = new DataMappingManager();

                //Call the business object to perform the retrieval
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(dataSyncSystemId);

                //Populate and return the remote transfer object
                RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
                if (dataSyncSystem != null)
                {
                    // Population only runs when a system was found, which keeps
                    // PopulateDataSyncSystem from being called with a null source.
                    PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteDataSyncSystem;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creation is keyed on Name: if a system with that name already exists, its stored values
        /// overwrite the ones the caller sent and nothing is inserted. For example, sending the
        /// same name twice returns the same DataSyncSystemId both times.
        /// </summary>
        public RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem)
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized as a system administrator
            int userId = this.AuthenticatedUserId;
            // Creating or changing a data-sync system needs a system administrator; the read and
            // run-status methods need only authentication.
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
            }

            try
            {
                //First instantiate the data-mapping manager
                DataMappingManager dataMappingManager = new DataMappingManager();

                //Now we need to see if the data-sync system has previously been created
                DataSyncSystem origDataSyncSystem = dataMappingManager.RetrieveDataSyncSystemByName(remoteDataSyncSystem.Name);

                //If it already exists return it, otherwise create it
                //The rest of the processing (retrieving/saving) will be done by the individual events
                if (origDataSyncSystem != null)
                {
                    PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, origDataSyncSystem);
                }
                else
                {
                    // The key returned by the insert is written into the caller's object, which is
                    // then returned, so the caller learns the new DataSyncSystemId.
                    int dataSyncId = dataMappingManager.InsertDataSyncSystem(
                        remoteDataSyncSystem.Name, 
                        remoteDataSyncSystem.DisplayName, 
                        remoteDataSyncSystem.Description, 
                        remoteDataSyncSystem.ConnectionString, 
                        remoteDataSyncSystem.Login, 
                        remoteDataSyncSystem.Password, 
                        remoteDataSyncSystem.TimeOffsetHours, 
                        remoteDataSyncSystem.AutoMapUsers, 
                        remoteDataSyncSystem.Custom01, 
                        remoteDataSyncSystem.Custom02, 
                        remoteDataSyncSystem.Custom03, 
                        remoteDataSyncSystem.Custom04, 
                        remoteDataSyncSystem.Custom05,
                        true);
                    remoteDataSyncSystem.DataSyncSystemId = dataSyncId;
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteDataSyncSystem;
            }
            catch (FaultException)
            {
                //just pass it through        
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Loads the stored entity by DataSyncSystemId, lets UpdateFunctions copy the remote values
        /// onto it, then saves that entity. Any field that UpdateFunctions does not copy keeps its
        /// stored value rather than being cleared.
        /// </summary>
        public void DataSyncSystem_Update(RemoteDataSyncSystem remoteDataSyncSystem) {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized as a system administrator
            int userId = this.AuthenticatedUserId;
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
            }

            // FaultException is caught before the general Exception clause and rethrown unchanged,
            // so faults keep their own code instead of being converted; C# tests catch clauses in
            // order, so this order must stay.
            try {
                //Instantiate the data mappings business object
                DataMappingManager dataMappingManager = new DataMappingManager();

                //First retrieve the DataSyncSystem to update
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(remoteDataSyncSystem.DataSyncSystemId);

                //Next replace the cloned data sync system fields with the values from the remote object
                UpdateFunctions.UpdateDataSyncSystem(dataSyncSystem, remoteDataSyncSystem);

                //Call the business object to perform the update
                dataMappingManager.UpdateDataSyncSystem(dataSyncSystem);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (FaultException)
            {
                //just pass it through        
                throw;
            }
            catch (Exception exception) {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// This method has no try block. An exception from the manager propagates without an error
        /// log, an exit log, or ConvertExceptions.
        /// </summary>
        public List<RemoteDataSyncSystem> DataSyncSystem_Retrieve()
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //There is no further authorization for this, all authenticated users can see

            //Instantiate the data mappings business object
            DataMappingManager dataMappingManager = new DataMappingManager();

            //Call the business object to perform the retrieval, we want all data
            List<DataSyncSystem> dataSyncSystems = dataMappingManager.RetrieveDataSyncSystems(true);

            //Populate and return the list of remote transfer objects
            List<RemoteDataSyncSystem> remoteDataSyncSystems = new List<RemoteDataSyncSystem>();
            // Each stored system becomes a new transfer object, added in the order the manager
            // returned them; with no stored systems the result is an empty list.
            foreach (DataSyncSystem dataSyncSystem in dataSyncSystems)
            {
                RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
                PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
                remoteDataSyncSystems.Add(remoteDataSyncSystem);
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteDataSyncSystems;
        }

        /// <summary>
        /// Records a failed run for the given system. Only authentication is checked, so any
        /// logged-in client can set run status. Exceptions from the manager propagate unconverted.
        /// </summary>
        public void DataSyncSystem_SaveRunFailure(int dataSyncSystemId)
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunFailure";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunFailure(dataSyncSystemId);
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Unlike the failure call, a successful run also stores the lastRunDate the client
        /// supplies.
        /// </summary>
        public void DataSyncSystem_SaveRunSuccess(int dataSyncSystemId, DateTime lastRunDate)
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunSuccess";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunSuccess(dataSyncSystemId, lastRunDate);
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Same shape as the success call, but the manager records the run as a warning together
        /// with the given date.
        /// </summary>
        public void DataSyncSystem_SaveRunWarning(int dataSyncSystemId, DateTime lastRunDate)
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunWarning";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunWarning(dataSyncSystemId, lastRunDate);
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Has no entry or exit logging. The integer is cast straight to
        /// System.Diagnostics.EventLogEntryType; C# enum casts do not check the value, so numbers
        /// outside the defined members are passed on as they are.
        /// </summary>
        public void DataSyncSystem_WriteEvent(String message, String details, int eventLogEntryType)
        {
            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Any exception from the database write is swallowed, so once the caller is
            // authenticated this method never fails.
            try
            {
                // The entry is written with a fixed source name and the category "Data
                // Synchronization", whichever client sends it.
                Logger.WriteToDatabase("DataSync::DataSyncSystem_WriteEvent", message, details, (System.Diagnostics.EventLogEntryType)eventLogEntryType, (Type)null, "Data Synchronization");
            }
            catch (Exception)
            {
                //Ignore any errors, non-critical method
            }
        }
    }
}

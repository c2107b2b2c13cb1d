/*
 * Writes the event and statistic records collected by AEventTriggeredLogger to the environment
 * database when Flush runs, tagging each with the ApplicationId and ComputerId from
 * CwEnvironment's configuration. Record types are kept as a tree of type rows. The two helpers
 * walk a path of values from a root row down through its children, insert any missing level, and
 * return the Id of the last one as the record's TypeId. Events use a one-level path made from the
 * string form of their type, and statistics use their whole Types array.
 */
using System;
using System.Linq;
using BELROREN.Crawler.Library.Models;
using BELROREN.Console.Helper;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Logger that persists posted log records into the database
    /// </summary>
    public class CwDatabaseLogger : AEventTriggeredLogger
    {
        #region " Private Methods "
        /// <summary>
        /// The first value is looked up among rows with no parent, and each later value among the
        /// previous match's cw_EventType1 rows. For ("Err") the result is the root row "Err". When
        /// several rows match, the oldest by Created is taken.
        /// </summary>
        private int GetEventTypeId(params string[] values)
        {
            // Each call opens its own context, so new type rows are committed apart from the
            // records Flush is adding.
            using (var entities = new EnvironmentEntities())
            {
                cw_EventType rtn = null;
                for (int i = 0; i < values.Length; i++)
                {
                    var value = values[i];
                    cw_EventType eventType = null;
                    if (rtn == null) eventType = (from c in entities.cw_EventType where c.Value == value && c.ParentId == null orderby c.Created select c).FirstOrDefault();
                    else eventType = (from c in rtn.cw_EventType1 where c.Value == value orderby c.Created select c).FirstOrDefault();
                    //insert type if needed
                    if (eventType == null)
                    {
                        eventType = new cw_EventType { Value = value, Created = DateTime.Now };
                        if (rtn != null) eventType.ParentId = rtn.Id;
                        entities.cw_EventType.AddObject(eventType);
                        // Saving right away gives the new row its database Id, which the next
                        // level needs as its ParentId.
                        entities.SaveChanges();
                    }
                    rtn = eventType;
                }
                // Only an empty values array leaves rtn null, so at least one value is required.
                if (rtn == null) throw new Exception("Type is null or empty");
                return rtn.Id;
            }
        }

        /// <summary>
        /// Walks the tree the same way as GetEventTypeId, over cw_StatisticType. The registration
        /// statistic ("Application", "CpuUsage", "%") resolves to a root "Application", its child
        /// "CpuUsage" and that child's child "%", whose Id is returned.
        /// </summary>
        private int GetStatisticTypeId(params string[] values)
        {
            using (var entities = new EnvironmentEntities())
            {
                cw_StatisticType rtn = null;
                for (int i = 0; i < values.Length; i++)
                {
                    var value = values[i];
                    cw_StatisticType eventType = null;
                    if (rtn == null) eventType = (from c in entities.cw_StatisticType where c.Value == value && c.ParentId == null orderby c.Created select c).FirstOrDefault();
                    else eventType = (from c in rtn.cw_StatisticType1 where c.Value == value orderby c.Created select c).FirstOrDefault();
                    //insert type if needed
                    if (eventType == null)
                    {
                        eventType = new cw_StatisticType { Value = value, Created = DateTime.Now };
                        if (rtn != null) eventType.ParentId = rtn.Id;
                        entities.cw_StatisticType.AddObject(eventType);
                        entities.SaveChanges();
                    }
                    rtn = eventType;
                }
                if (rtn == null) throw new Exception("Type is null or empty");
                return rtn.Id;
            }
        }
        #endregion

        #region " ILogger "
        public override void Flush()
        {
            // Events and statistics sit in separate try blocks, so a failure while storing events
            // does not keep statistics from being written.
            try
            {
                using (var entities = new EnvironmentEntities())
                {
                    //Convert events to database and add them
                    var eventRecords = GetEventRecords();
                    if (eventRecords.Any())
                    {
                        foreach (var eventRecord in eventRecords)
                        {
                            entities.AddTocw_Event(new cw_Event
                            {
                                ApplicationId = CwEnvironment.Instance.Configuration.ApplicationId,
                                ComputerId = CwEnvironment.Instance.Configuration.ComputerId,
                                Created = eventRecord.Created,
                                Value = CwEnvironment.ExceptionToString(eventRecord.Message, eventRecord.Exception),
                                TypeId = GetEventTypeId(eventRecord.Type.ToString()),
                                ExternalId = eventRecord.ExternalId,
                            });
                            // Each record is saved on its own, so records before a failing one
                            // stay in the database. The exception ends the loop and is written to
                            // the console.
                            entities.SaveChanges();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                //should not happen
                ConsoleHelper.WriteLine(ex);
            }
            try
            {
                using (var entities = new EnvironmentEntities())
                {
                    //Convert statistictyper
                    var statisticRecords = GetStatisticRecords();
                    if (statisticRecords.Any())
                    {
                        foreach (var statisticRecord in statisticRecords)
                        {
                            entities.AddTocw_Statistic(new cw_Statistic
                            {
                                ApplicationId = CwEnvironment.Instance.Configuration.ApplicationId,
                                ComputerId = CwEnvironment.Instance.Configuration.ComputerId,
                                Created = statisticRecord.Created,
                                Value = statisticRecord.Value,
                                TypeId = GetStatisticTypeId(statisticRecord.Types),
                                ExternalId = statisticRecord.ExternalId,
                            });
                            entities.SaveChanges();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                //should not happen
                ConsoleHelper.WriteLine(ex);
            }
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Connectivity.Request.VDrive.Services
{
    /// <summary>
    /// Keeps a list of callbacks and calls each one with a changed object and the kind of change.
    /// </summary>
    internal class VDriveChangedNotificationService<T>
    {
        private List<Action<T, Connectivity.Request.VDrive.ServiceInterface.VDriveChangeType>> m_monitorList = new List<Action<T, Connectivity.Request.VDrive.ServiceInterface.VDriveChangeType>>();
        private ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// 等待事件触发
        /// </summary>
        public void RegisterMonitor(Action<T, Connectivity.Request.VDrive.ServiceInterface.VDriveChangeType> monitor)
        {
            m_lock.EnterUpgradeableReadLock();
            try
            {
                // The upgradeable lock lets the Contains check and the Add act as one step, so the
                // same callback is never added twice.
                if (!m_monitorList.Contains(monitor))
                {
                    m_lock.EnterWriteLock();
                    try
                    {
                        m_monitorList.Add(monitor);
                    }
                    finally
                    {
                        m_lock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                m_lock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// 取消事件等待
        /// </summary>
        public bool UnRegisterMonitor(Action<T, Connectivity.Request.VDrive.ServiceInterface.VDriveChangeType> monitor)
        {
            var result = false;
            m_lock.EnterWriteLock();
            try
            {
                result = m_monitorList.Remove(monitor);
            }
            finally
            {
                m_lock.ExitWriteLock();
            }
            return result;
        }

        /// <summary>
        /// 发送通知信号，依次通知等待事件触发的调度器
        /// </summary>
        public void Signal(T obj, Connectivity.Request.VDrive.ServiceInterface.VDriveChangeType type)
        {
            m_lock.EnterUpgradeableReadLock();
            try
            {
                // A null object or an empty list sends nothing.
                if (m_monitorList.Count < 1 || obj == null)
                {
                    return;
                }

                // The write lock is held while callbacks run, so a callback that registers or
                // unregisters on another thread blocks until Signal returns; on the same thread it
                // goes through and counts from the next Signal, as the loop runs over a copy. An
                // exception in one callback stops the ones after it.
                m_lock.EnterWriteLock();
                try
                {
                    foreach (var m in m_monitorList.ToList())
                    {
                        if (m != null)
                        {
                            m(obj, type);
                        }
                    }
                }
                finally
                {
                    m_lock.ExitWriteLock();
                }
            }
            finally
            {
                m_lock.ExitUpgradeableReadLock();
            }
        }
    }

}

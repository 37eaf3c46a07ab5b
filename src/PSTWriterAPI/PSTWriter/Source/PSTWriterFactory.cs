/*
 * Builds a RedemptionWriter from a parameter object and chooses its constructor by whether
 * OutlooProfileName is set. Any exception during construction is logged through a shared logger,
 * and the method then returns null instead of throwing.
 */
using System;
using TORTEZA.Writer;
using Logger;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    public class PSTWriterFactory : IWriterFactory
    {
        public static ExceptionLogger m_objLogFile;
    
        static PSTWriterFactory()
        {
            // The static constructor creates the logger once, before first use, and every factory
            // instance shares it.
            m_objLogFile = new ExceptionLogger("PSTWriter");
        }

        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            const string METHOD_NAME = "CreateInstance";
            PSTWriter objPstwriter = null;
            try
            {
                // A null or empty profile name selects the constructor that takes mode, path, size
                // limit and file format. Otherwise the writer is bound to the named profile.
                if (String.IsNullOrEmpty(p_objCreateParam.OutlooProfileName))
                {
                    objPstwriter = new RedemptionWriter(p_objCreateParam.objMode, p_objCreateParam.p_strPath, p_objCreateParam.SizeLimit, p_objCreateParam.FileFormat);
                }
                else
                {
                    objPstwriter = new RedemptionWriter(p_objCreateParam.OutlooProfileName);
                }
            }
            catch (Exception ex)
            {
                // A null p_objCreateParam also ends up here, because reading its property throws.
                m_objLogFile.LogError("PSTWriterFactory", METHOD_NAME, " Exception :" + ex);
            }
            finally
            {
                // This only clears the local parameter reference, so the caller's object is
                // unaffected.
                p_objCreateParam = null;
            }
            return objPstwriter;
        }
    }
}

using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using daldenia.PSXDTV.Properties;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Notify;
using daldenia.PSResourceLib.Controls;
using daldenia.Util;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV
{
	/// <summary>
	/// ビルド時の設定を読みます。
	/// </summary>
    internal static class BuildOptions
    {
        /// <summary>
        /// Decrypts the file with EncryptStream and Constants.PSEncKey, loads the bytes as an
        /// assembly, and returns it only when both attribute strings match the executing
        /// assembly's. A missing file, a short read or any mismatch throws instead of returning.
        /// </summary>
        private static Assembly loadPsAssembly(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException(Resources.ErrMsg_AppFileNotFounded);

            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (var sr = new EncryptStream(file, Constants.PSEncKey))
            {
                // The buffer is sized from the encrypted file's length, so one Read call must
                // yield exactly that many decrypted bytes or an IOException is thrown.
                var bin = new byte[file.Length];
                if (sr.Read(bin, 0, bin.Length) != bin.Length)
                    throw new IOException(Resources.ErrMsg_FileReadError);

                var asm = Assembly.Load(bin);

                string currentCompany;
                string currentCopyright;
                getAssembyAttrs(Assembly.GetExecutingAssembly(), out currentCompany, out currentCopyright);

                string company;
                string copyright;
                getAssembyAttrs(asm, out company, out copyright);

                if (currentCompany != company)
                    throw new TypeLoadException();

                if (currentCopyright != copyright)
                    throw new TypeLoadException();
				
                return asm;
            }
        }
        private static void getAssembyAttrs(Assembly asm, out string company, out string copyright)
        {
            object[] com = asm.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            object[] cor = asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (com == null || com.Length == 0)
                throw new TypeLoadException();

            if (cor == null || cor.Length == 0)
                throw new TypeLoadException();

            company = (com[0] as AssemblyCompanyAttribute).Company;
            copyright = (cor[0] as AssemblyCopyrightAttribute).Copyright;
        }

        internal static void Initialize() {
        	string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "PSXDTV.ps");

            Assembly asm = loadPsAssembly(path);

            Type supportType = asm.GetType("daldenia.PSXDTV.Supports");
            BindingFlags flags = BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.SetProperty;

            // Names are matched ignoring case, and a property with no counterpart in the loaded
            // type keeps its default value. The flags are switched to GetProperty for the lookup
            // on the loaded type, and each value is assigned as returned, so its type must fit the
            // target property.
            foreach (PropertyInfo pi in typeof(BuildOptions).GetProperties(flags)) {
            	flags = BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.GetProperty;
                PropertyInfo spi = supportType.GetProperty(pi.Name, flags);
                if (spi != null) {
                    pi.SetValue(null, spi.GetValue(null, null), null);
                }
            }
			
            // Computed after the copy, so it replaces any value loaded for this property; e.g. DVD
            // false and BD true gives true.
            SupportDiscWritting = SupportDvdWritting || SupportBdWritting;
        }

        public static bool SupportDataBroadcast { get; private set; }
        public static bool SupportAutoReserve { get; private set; }

        public static bool SupportDvdWritting { get; private set; }
        public static bool SupportBdWritting { get; private set; }
        public static bool SupportDiscWritting { get; private set; }
        public static bool SupportLiveTimeshift { get; private set; }
        public static bool SupportFfRew { get; private set; }
        public static bool SupportRecordplayInRecording { get; private set; }
        public static bool SupportOpenEventHp { get; private set; }

        public static bool SupportServiceTooltip { get; private set; }
        public static bool UseEvr { get; private set; }
        public static string Configuration { get; private set; }
    }
}

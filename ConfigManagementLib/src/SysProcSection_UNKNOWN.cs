using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Reflection;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This is the base class for all SysProcSection classes which contain unknown contents.
    /// They are used to preserve the raw content of a SysProcSection so it can be written back to
    /// the config file with minimal changes. All SysProcSection objects which contain unknown contents
    /// are derived from this class.
    /// </summary>
    public abstract class SysProcSection_UNKNOWN : SysProcSectionBase
    {
        /// <summary>
        /// Maps a rank to its emitted type. Each rank is built once and then served from here,
        /// because the module cannot define the same type name twice.
        /// </summary>
        static Dictionary<int, Type> subclasses_ = new Dictionary<int, Type>();
        /// <summary>
        /// The dynamic assembly and module are created on the first BuildSubclass call and shared
        /// by every rank afterwards.
        /// </summary>
        static AssemblyBuilder ab = null;
        static ModuleBuilder mb = null;
        /// <summary>
        /// When true, the assembly is built with RunAndSave and written to saveToFileFilename.
        /// Otherwise it exists only in memory.
        /// </summary>
        static bool saveToFile = false;
        static string saveToFileFilename = "SysProcSectionUnknownEmit.DLL";

        protected string sectionName_;
        protected string section_;

        /// <summary>
        /// Constructor. Clears the contents of the object.
        /// </summary>
        public SysProcSection_UNKNOWN() { Clear(); sectionName_ = "unknown"; }

        /// <summary>
        /// Constructor. Clears the contents of the object.
        /// </summary>
        /// <param name="sectionName">The name of the section, this includes the prefix '!' as it would appear in the configuration file.</param>
        public SysProcSection_UNKNOWN(string sectionName) { Clear(); sectionName_ = sectionName; }

        /// <summary>
        /// Constructor. Fills the fields with the given values.
        /// </summary>
        /// <param name="sectionName">The name of the section, this includes the prefix '!' as it would appear in the configuration file.</param>
        /// <param name="section">The raw contents of the section.</param>
        public SysProcSection_UNKNOWN(string sectionName, string section)
        {
            // This constructor does not call Clear, so both values are kept exactly as passed. The
            // emitted subclasses call this constructor.
            sectionName_ = sectionName; section_ = section;
        }

        /// <summary>
        /// The raw name of the section as it would appear in the configuration file.
        /// </summary>
        public override string SectionName { get { return sectionName_; } }

        /// <summary>
        /// The full parser implementation for the derived section type. It fills the fields of the 
        /// object with the contents of the section and stores any error tat occurs in
        /// the file.
        /// 
        /// Because this class is used for sections which cannot be fully parsed. The reading of the file stops
        /// at the end of the section as indicated by white space. The parser offset is taken to the next section.
        /// 
        /// This method sets the IsModified flag to its unmodified value.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        /// <param name="offset">The parser index into the file.</param>
        internal override void Parse(string file, ref int offset)
        {
            // Parse expects offset to sit on the '!' of a header that is followed by a newline
            // somewhere later in the file.
            int endLine = file.IndexOf('\n', offset);
            if ((file[offset] != '!') || (endLine == -1))
            {
                throw new ArgumentException("Section expected, but not found");
            }

            // The name is the whole header line, including the '!'. For example, "!ABC\n" gives
            // "!ABC".
            sectionName_ = file.Substring(offset, endLine - offset);
            offset += sectionName_.Length; //beginsection + name

            ParseNL(file, ref offset);
            section_ = "";

            // Stepping back one lets the loop test each pair file[offset], file[offset + 1]. The
            // section ends where a '\n' is directly followed by '!', or at end of file.
            offset--; //parse until newline + beginsection
            while (true)
            {
                if ((offset + 1 == file.Length) || ((file[offset + 1] == '!') && (file[offset] == '\n')))
                {
                    break;
                }
                // The text is copied character by character and kept exactly as read, including
                // the newline before the next section. For "!X\nab\ncd\n!Y" the result is
                // "ab\ncd\n".
                section_ += file[offset + 1].ToString();
                ++offset;
            }
            // Leaves offset on the '!' of the next section, or at file.Length when the section was
            // the last one.
            ++offset; //skip beginsection
        }


        /// <summary>
        /// Clears the raw contents of the object.
        /// 
        /// This method sets the IsModified flag tot its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            // The default constructor sets "unknown" after calling Clear, so that name survives.
            sectionName_ = "";
            section_ = "";
        }

        /// <summary>
        /// The raw contents of the section. Without the '!' prefix and the section name. The parser expects this
        /// to end in a end-of-line.
        /// </summary>
        public string Section
        {
            get { return section_; }
            set
            {
                if (value != section_) { section_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Returns the SectionName and its raw contents.
        /// </summary>
        /// <returns>A string form of the section contents.</returns>
        public override string ToString()
        {
            // Parsed content already ends with the newline that came before the next section, so
            // no newline is added after it.
            return SectionName + "\n" + section_;
        }


        /// <summary>
        /// Compares the contents of two objects. This includes the raw contents but
        /// excludes the section name. This allows for deriving from this class for
        /// different section names with the same raw contents.
        /// </summary>
        /// <param name="a">One of the objects.</param>
        /// <param name="b">The other one of the objects.</param>
        /// <returns>True when the objects have the same contents.</returns>
        static public bool operator ==(SysProcSection_UNKNOWN a, SysProcSection_UNKNOWN b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return a.section_ == b.section_;
        }

        /// <summary>
        /// Not equal to operator.
        /// </summary>
        /// <param name="a">One of the objects.</param>
        /// <param name="b">The other one of the objects.</param>
        /// <returns>True when the objects have a different contents.</returns>
        static public bool operator !=(SysProcSection_UNKNOWN a, SysProcSection_UNKNOWN b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_UNKNOWN)) return false;
            return (this == (SysProcSection_UNKNOWN)obj);
        }

        public override int GetHashCode()
        {
            // Only section_ is hashed, matching ==, which also ignores the section name.
            return section_.GetHashCode();
        }


        /// <summary>
        /// This class must be held as a reference under an interface. However,
        /// interfaces do not allow values as a parameter. So constructing an object
        /// which has the same properties as the ones under a generic interface cannot
        /// be constructed. One can however construct classes and cast them to the
        /// interface. Because the same property names overlap, problems occur. Then
        /// the constructor of SysProcSection_UNKNOWN must be called explicitly. It can
        /// no longer call something like SectionName, which is virtual. For those cases 
        /// this method constructs a subclass of a given explicit rank. This class can be used
        /// when the constructor of SysProcSection_UNKNOWN must be called directly.
        /// </summary>
        /// <param name="i">The explicit rank of the subclass.</param>
        /// <returns>The type of the subclass of rank i</returns>
        public static Type GetSubclass(int i)
        {
            // Building the same rank twice would define a duplicate type name in the shared
            // module, so the cached type is returned.
            if (subclasses_.ContainsKey(i))
            {
                return subclasses_[i];
            }
            else
            {
                Type type = BuildSubclass(i);
                subclasses_.Add(i, type);
                return type;
            }
        }


        /// <summary>
        /// Emits a public class "ConfigManagementLib.SysProcSection_UNKNOWN" plus the rank. It
        /// derives from this class and adds a (sectionName, section) constructor and a Clone
        /// override.
        /// </summary>
        private static Type BuildSubclass(int i)
        {
            // Boilerplate
            if (mb == null)
            {
                AssemblyName assemblyName = new AssemblyName();
                assemblyName.Name = "SysProcSectionUnknownEmit";

                // The dynamic assembly belongs to the current AppDomain. With Run or RunAndSave
                // access it is not collectible, so the emitted types stay loaded until the domain
                // ends.
                AppDomain thisDomain = System.Threading.Thread.GetDomain();

                if (saveToFile)
                {
                    ab = thisDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave);
                    // In save mode the module has to be given its file name when it is defined so
                    // it can be written out.
                    mb = ab.DefineDynamicModule(assemblyName.Name, saveToFileFilename);
                }
                else
                {
                    ab = thisDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
                    mb = ab.DefineDynamicModule(assemblyName.Name);
                }
            }

            // Define type of which instance is to be created at the end.
            TypeBuilder tb = mb.DefineType("ConfigManagementLib.SysProcSection_UNKNOWN" + i.ToString(),
                TypeAttributes.Public, typeof(SysProcSection_UNKNOWN), new Type[] {});

            // Get the base class ctor.
            MethodAttributes attributes = MethodAttributes.FamANDAssem
                    | MethodAttributes.Family
                    | MethodAttributes.HideBySig;
            // FamANDAssem (2) OR Family (4) gives 6, the bit pattern of MethodAttributes.Public,
            // so the emitted constructor and Clone are public.
            MethodBuilder ctor = tb.DefineMethod(".ctor", attributes);
            // The base constructor is found by its (string, string) signature. Changing that
            // constructor's parameters makes this lookup return null.
            ConstructorInfo baseClassCtor = typeof(SysProcSection_UNKNOWN).GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[2] { typeof(string), typeof(string) }, null);
            ctor.SetReturnType(typeof(void));
            ctor.SetParameters(new Type[2] { typeof(string), typeof(string) });
            ctor.DefineParameter(1, ParameterAttributes.None, "sectionName");
            ctor.DefineParameter(2, ParameterAttributes.None, "section");

            // Generate MSIL code for the ctor.
            ILGenerator msil = ctor.GetILGenerator();
            // This loads this, sectionName and section in order, so the call below runs
            // base(sectionName, section).
            msil.Emit(OpCodes.Ldarg_0); // Emit the load this reference opcode
            msil.Emit(OpCodes.Ldarg_1);
            msil.Emit(OpCodes.Ldarg_2);
            msil.Emit(OpCodes.Call, baseClassCtor);
            msil.Emit(OpCodes.Nop);
            msil.Emit(OpCodes.Nop);
            msil.Emit(OpCodes.Nop);
            msil.Emit(OpCodes.Ret); //Return from method

            // Define the Clone function.
            MethodAttributes attr = MethodAttributes.FamANDAssem
                    | MethodAttributes.Family
                    | MethodAttributes.Virtual
                    | MethodAttributes.HideBySig;
            MethodBuilder clone = tb.DefineMethod("Clone", attr);
            // Both fields are looked up by name. Renaming sectionName_ or section_ makes GetField
            // return null.
            FieldInfo sectionNameField = typeof(SysProcSection_UNKNOWN).GetField("sectionName_",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo sectionField = typeof(SysProcSection_UNKNOWN).GetField("section_",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance );
            // The return type must be exactly SysProcSectionBase for this virtual method to
            // override the base Clone by signature.
            clone.SetReturnType(typeof(SysProcSectionBase));

            // generate the function body.
            ILGenerator msilClone = clone.GetILGenerator();
            LocalBuilder result = msilClone.DeclareLocal(typeof(SysProcSectionBase));
            Label label1 = msilClone.DefineLabel();

            msilClone.Emit(OpCodes.Nop);
            // Clone body: returns a new object of the emitted type built from this object's
            // sectionName_ and section_, so the clone keeps the name as well as the content.
            msilClone.Emit(OpCodes.Ldarg_0);
            msilClone.Emit(OpCodes.Ldfld, sectionNameField);
            msilClone.Emit(OpCodes.Ldarg_0);
            msilClone.Emit(OpCodes.Ldfld, sectionField);
            msilClone.Emit(OpCodes.Newobj, ctor);
            msilClone.Emit(OpCodes.Stloc_0);
            msilClone.Emit(OpCodes.Br_S, label1);
            msilClone.MarkLabel(label1);
            msilClone.Emit(OpCodes.Ldloc_0);
            msilClone.Emit(OpCodes.Ret);

            // Create the type
            Type retval = tb.CreateType();
            if (saveToFile)
            {
                ab.Save(saveToFileFilename);
            }
            return retval;
        }
    }
}

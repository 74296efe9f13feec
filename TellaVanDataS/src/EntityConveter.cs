/*
 * Copies same-named public members from one object into a newly created object of another type,
 * using reflection. Convert first fills each public field of the target and then each writable
 * public property. For both, it looks for a source property before a source field with exactly the
 * same name. Target members with no match keep their default values, and one static lock makes
 * every conversion run one at a time across threads.
 */
using System;
using System.Reflection;


namespace TellaVan.DataS
{
    /// <summary>
    /// 实体转换
    /// </summary>
    public class EntityConveter
    {
        /// <summary>
        /// This lock is shared by all calls, so two conversions never run at the same time, even
        /// for unrelated types.
        /// </summary>
        private static Object _lock = new Object();
        /// <summary>
        /// 公共转换
        /// </summary>
        public static T2 Convert<T1, T2>(T1 entity1) {
            lock (_lock)
            {
                T2 entity2 = default(T2);
                // Activator.CreateInstance needs a public parameterless constructor on T2; without
                // one it throws before any member is copied.
                entity2 = (T2)Activator.CreateInstance(typeof(T2));

                // Any failure while copying reaches the caller, which gets no partly filled T2.
                try
                {
                    Type t1 = typeof(T1);
                    Type t2 = typeof(T2);
                    PropertyInfo[] pis1 = t1.GetProperties();
                    FieldInfo[] fis1 = t1.GetFields();
                    PropertyInfo[] pis2 = t2.GetProperties();
                    FieldInfo[] fis2 = t2.GetFields();

                    // Example: take a source with property Name and field Id, and a target with
                    // field Name and property Id. Name is copied here from the property, and Id is
                    // copied in the second loop from the field.
                    foreach (FieldInfo fi2 in fis2)
                    {
                        PropertyInfo pi = null;
                        FieldInfo fi = null;
                        Boolean found = false;
                        // Names are compared with ==, so matching is ordinal and case-sensitive; a
                        // property wins over a field of the same name.
                        foreach (PropertyInfo pi1 in pis1) {
                            if (fi2.Name == pi1.Name) {
                                pi = pi1;
                                found = true;
                                break;
                            }
                        } //foreach
                        if (found == false) {
                            foreach (FieldInfo fi1 in fis1)
                            {
                                if (fi2.Name == fi1.Name)
                                {
                                    fi = fi1;
                                    found = true;
                                    break;
                                }
                            }//foreach
                        }

                        if (pi != null)
                        {
                            // This creates a new target only if it is still null; otherwise the
                            // instance built above is reused.
                            if (entity2 == null)
                            {
                                entity2 = (T2)Activator.CreateInstance(t2);
                            }
                            // GetValue throws if entity1 is null or the source property has no
                            // public getter. SetValue throws if the value's type cannot be
                            // assigned to the target field.
                            Object o = pi.GetValue(entity1, null);
                            fi2.SetValue(entity2, o);
                        }
                        else if (fi != null) {
                            if (entity2 == null)
                            {
                                entity2 = (T2)Activator.CreateInstance(t2);
                            }
                            Object o = fi.GetValue(entity1);
                            fi2.SetValue(entity2, o);
                        }

                    }// foreach

                    // A T2 property with no setter is skipped, so later members are still copied.
                    foreach (PropertyInfo pi2 in pis2) {
                        if (!pi2.CanWrite)
                        {
                            continue;
                        }
                        PropertyInfo pi = null;
                        FieldInfo fi = null;
                        Boolean found = false;
                        // This uses the same lookup order as for fields: a source property first,
                        // then a source field.
                        foreach (PropertyInfo pi1 in pis1)
                        {
                            if (pi2.Name == pi1.Name)
                            {
                                pi = pi1;
                                found = true;
                                break;
                            }
                        } //foreach
                        if (found == false)
                        {
                            foreach (FieldInfo fi1 in fis1)
                            {
                                if (pi2.Name == fi1.Name)
                                {
                                    fi = fi1;
                                    found = true;
                                    break;
                                }
                            }//foreach
                        }

                        if (pi != null)
                        {
                            if (entity2 == null)
                            {
                                entity2 = (T2)Activator.CreateInstance(t2);
                            }
                            Object o = pi.GetValue(entity1, null);
                            pi2.SetValue(entity2, o, null);
                        }
                        else if (fi != null)
                        {
                            if (entity2 == null)
                            {
                                entity2 = (T2)Activator.CreateInstance(t2);
                            }
                            Object o = fi.GetValue(entity1);
                            pi2.SetValue(entity2, o, null);
                        }

                    }// foreach
                }
                catch (Exception)
                {
                    throw;
                }
                
                // Returns the new T2 with every matched member copied; entity1 itself is only
                // read.
                return entity2;             
            }
        }
    }
}

/*
 * Plain containers describing methods: a list of methods, each with names, a description, a return
 * type, body text and parameters given by type, name and description. The constructors create no
 * lists, so these stay null until assigned.
 */
using System.Collections.Generic;

namespace ConstructorLib.Models
{
    public class MethodParam
    {
        public string paramType { get; set; }

        public string paramName { get; set; }

        public string paramDesc { get; set; }

        public MethodParam()
        {
        }
    }
    public class Method
    {
        public string methodName { get; set; }

        public string methodCSharp { get; set; }

        public string description { get; set; }

        public string returnType { get; set; }

        public string methodBody { get; set; }

        public List<MethodParam>  methodParams{ get; set; }

        public Method()
        {
        }
    }

    public class MethodsInfoModel
    {
        public List<Method> methods { get; set; }

        public MethodsInfoModel()
        {
        }

    }
}

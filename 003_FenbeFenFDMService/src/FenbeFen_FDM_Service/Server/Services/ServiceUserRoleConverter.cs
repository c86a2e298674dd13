/*
 * Type converter that turns ServiceUserRoleEnum values into fixed German display texts and leaves
 * every other conversion to the standard EnumConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace FenbeFen_FDM_Service.Server.Services
{
    public class ServiceUserRoleConverter : EnumConverter
    {
        private Dictionary<ServiceUserRoleEnum, string> _EnumToString = new Dictionary<ServiceUserRoleEnum, string>();

        #region Constructors

        public ServiceUserRoleConverter(Type enumType)
            : base(enumType)
        {
            // The map is filled per instance, and only when the converter is created for
            // ServiceUserRoleEnum; for any other enum type it stays empty.
            if (enumType == typeof(ServiceUserRoleEnum) && _EnumToString.Count == 0)
            {
                _EnumToString[ServiceUserRoleEnum.Administrator] = "Administrator";
                _EnumToString[ServiceUserRoleEnum.Cash] = "Kassenwesen";
                _EnumToString[ServiceUserRoleEnum.Repair] = "Reparatur/Wartung";
                _EnumToString[ServiceUserRoleEnum.Service] = "Wagentransport";
            }
        }

        #endregion

        #region Overridden Methods

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Convert from the enum to the string.
            if (destinationType == typeof(string) && value is ServiceUserRoleEnum)
            {
                string s;
                // A role with no entry in the map yields null rather than the enum name, because
                // TryGetValue leaves s at its default.
                _EnumToString.TryGetValue((ServiceUserRoleEnum)value, out s);
                return s;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion

    }
}

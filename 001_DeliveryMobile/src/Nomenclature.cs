using System;
using System.Collections.Generic;

namespace DeliveryMobile
{
    /// <summary>
    /// DepartmentList may be null, while GroupList and ProductList are described as never null but
    /// possibly empty.
    /// </summary>
    public class Nomenclature
    {
        /// <summary>
        /// Список подразделений. Могут быть null
        /// </summary>
        [Newtonsoft.Json.JsonProperty("departmentList")]
        public System.Collections.Generic.List<Group> DepartmentList { get; set; }

        /// <summary>
        /// Список групп и подгрупп. Не может быть null (в худшем случае - пустой список). В случае, если в списке только одна группа, категории показываться не будут
        /// </summary>
        [Newtonsoft.Json.JsonProperty("groupList")]
        public System.Collections.Generic.List<Group> GroupList { get; set; }

        /// <summary>
        /// Список товаров. Не может быть null (в худшем случае - пустой список)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("productList")]
        public System.Collections.Generic.List<Product> ProductList { get; set; }
    }

    /// <summary>
    /// Each Street also carries its own CityId, which is expected to equal the CityId of the
    /// CityStreet that contains it.
    /// </summary>
    public class CityStreet
    {
        /// <summary>
        /// Id города
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cityId")]
        public Guid CityId{ get; set; }

        /// <summary>
        /// Список улиц
        /// </summary>
        [Newtonsoft.Json.JsonProperty("streetList")]
        public System.Collections.Generic.List<Street> StreetList { get; set; }
    }

    public class Street
    {
        /// <summary>
        /// Id города
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cityId")]
        public Guid CityId{ get; set; }
        /// <summary>
        /// Id улицы
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public Guid Id{ get; set; }

        /// <summary>
        /// Название улицы
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
    }
}
